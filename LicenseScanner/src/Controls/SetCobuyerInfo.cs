/*
 * Three-button dialog asking what the second scanned card is. Yes, No and Cancel each set
 * DialogResult, so ShowDialog returns the choice and the caller acts on it. Enter selects Yes and
 * Escape selects Cancel.
 */
using System.Windows.Forms;

namespace LicenseScanner.Controls
{
	/// <summary>
	/// Asks what the second card is: Yes = the co-buyer, No = the buyer (the first card becomes the co-buyer).
	/// </summary>
	public class SetCobuyerInfo : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button buttonYes;
		private System.Windows.Forms.Button buttonNo;
		private System.Windows.Forms.Button buttonCancel;
		private System.ComponentModel.Container components = null;

		public SetCobuyerInfo()
		{
			InitializeComponent();
		}

		/// <summary>
		/// components stays null here; base.Dispose releases the label and buttons.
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
			this.buttonYes = new System.Windows.Forms.Button();
			this.buttonNo = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(320, 48);
			this.label1.Text = "Is this card the co-buyer?\nYes: it is the co-buyer.\nNo: it is the buyer, and the first card becomes the co-buyer.";
			// 
			// buttonYes
			// 
			this.buttonYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.buttonYes.Location = new System.Drawing.Point(91, 64);
			this.buttonYes.Name = "buttonYes";
			this.buttonYes.Size = new System.Drawing.Size(75, 23);
			this.buttonYes.TabIndex = 0;
			this.buttonYes.Text = "&Yes";
			// 
			// buttonNo
			// 
			this.buttonNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.buttonNo.Location = new System.Drawing.Point(172, 64);
			this.buttonNo.Name = "buttonNo";
			this.buttonNo.Size = new System.Drawing.Size(75, 23);
			this.buttonNo.TabIndex = 1;
			this.buttonNo.Text = "&No";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(253, 64);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			// 
			// SetCobuyerInfo
			// 
			this.AcceptButton = this.buttonYes;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(336, 96);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonYes);
			this.Controls.Add(this.buttonNo);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SetCobuyerInfo";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Second License";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
