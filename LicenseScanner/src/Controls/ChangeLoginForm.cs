/*
 * Modal dialog that edits a dealer id, user name and password. Its properties read and write the
 * text boxes directly, so a caller sets the current values before ShowDialog and reads them back
 * afterwards. OK and Cancel set the dialog result, and Enter and Escape trigger them through
 * AcceptButton and CancelButton.
 */
using System.Windows.Forms;

namespace LicenseScanner.Controls
{
	/// <summary>
	/// Asks for the dealer id, user name and password of the login.
	/// </summary>
	public class ChangeLoginForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textDealerID;
		private System.Windows.Forms.TextBox textUserName;
		private System.Windows.Forms.TextBox textPassWord;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.ComponentModel.Container components = null;

		public ChangeLoginForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Reads the live text box, so after Cancel this still returns whatever was typed; callers
		/// must check the dialog result before using it.
		/// </summary>
		public string DealerID
		{
			get { return textDealerID.Text; }
			set { textDealerID.Text = value; }
		}

		public string UserName
		{
			get { return textUserName.Text; }
			set { textUserName.Text = value; }
		}

		/// <summary>
		/// The '*' PasswordChar only masks the display; this property gets and sets the plain text.
		/// </summary>
		public string PassWord
		{
			get { return textPassWord.Text; }
			set { textPassWord.Text = value; }
		}

		/// <summary>
		/// components stays null unless designer components are added; base.Dispose also disposes
		/// the child controls added in InitializeComponent.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.textDealerID = new System.Windows.Forms.TextBox();
			this.textUserName = new System.Windows.Forms.TextBox();
			this.textPassWord = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 11);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 20);
			this.label1.Text = "Dealer ID:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 39);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(88, 20);
			this.label2.Text = "User Name:";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 67);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(88, 20);
			this.label3.Text = "Password:";
			// 
			// textDealerID
			// 
			this.textDealerID.Location = new System.Drawing.Point(104, 8);
			this.textDealerID.Name = "textDealerID";
			this.textDealerID.Size = new System.Drawing.Size(176, 20);
			this.textDealerID.TabIndex = 0;
			// 
			// textUserName
			// 
			this.textUserName.Location = new System.Drawing.Point(104, 36);
			this.textUserName.Name = "textUserName";
			this.textUserName.Size = new System.Drawing.Size(176, 20);
			this.textUserName.TabIndex = 1;
			// 
			// textPassWord
			// 
			this.textPassWord.Location = new System.Drawing.Point(104, 64);
			this.textPassWord.Name = "textPassWord";
			this.textPassWord.PasswordChar = '*';
			this.textPassWord.Size = new System.Drawing.Size(176, 20);
			this.textPassWord.TabIndex = 2;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(124, 96);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(205, 96);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "Cancel";
			// 
			// ChangeLoginForm
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(288, 128);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.textDealerID);
			this.Controls.Add(this.textUserName);
			this.Controls.Add(this.textPassWord);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChangeLoginForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Change Login";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
