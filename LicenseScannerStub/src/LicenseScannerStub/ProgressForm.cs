/*
 * Always-on-top, fixed-size dialog that shows a progress bar and two description/value label
 * pairs. Callers update it through properties. Most setters call Application.DoEvents so the
 * dialog repaints while the caller keeps working on the UI thread. Each non-empty value given to
 * Label2Text is also appended to an internal CRLF-separated log.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;


namespace LicenseScannerStub
{
	/// <summary>
	/// Summary description for ProgressForm.
	/// </summary>
	public class ProgressForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label label1Desc;
		private System.Windows.Forms.Label label2Desc;
		private System.Windows.Forms.Label label1Text;
		private System.Windows.Forms.Label label2Text;
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Collects every non-empty Label2Text value, one per line.
        /// </summary>
        StringBuilder sb = new StringBuilder();

		/// <summary>
		/// Properties to keep track of owner form
		/// </summary>
		private static Form _ownerForm;
		/// <summary>
		/// Static, so every ProgressForm instance shares the same owner.
		/// </summary>
		public static Form OwnerForm
		{
			get { return _ownerForm; }
			set { _ownerForm = value;}
		}

		/// <summary>
		/// Create progress form
		/// </summary>
		public ProgressForm(string title, string Label1Desc,string Label2Desc)
		{
			InitializeComponent();
			this.Text = title;

			label1Desc.Text = Label1Desc;
			label2Desc.Text = Label2Desc;
		} // end ProgressForm

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.label1Desc = new System.Windows.Forms.Label();
			this.label2Desc = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.label1Text = new System.Windows.Forms.Label();
			this.label2Text = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1Desc
			// 
			this.label1Desc.Location = new System.Drawing.Point(9, 9);
			this.label1Desc.Name = "label1Desc";
			this.label1Desc.Size = new System.Drawing.Size(100, 23);
			this.label1Desc.TabIndex = 0;
			// 
			// label2Desc
			// 
			this.label2Desc.Location = new System.Drawing.Point(9, 37);
			this.label2Desc.Name = "label2Desc";
			this.label2Desc.Size = new System.Drawing.Size(100, 23);
			this.label2Desc.TabIndex = 1;
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(9, 72);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(537, 23);
			this.progressBar1.TabIndex = 2;
			// 
			// label1Text
			// 
			this.label1Text.Location = new System.Drawing.Point(124, 9);
			this.label1Text.Name = "label1Text";
			this.label1Text.Size = new System.Drawing.Size(419, 23);
			this.label1Text.TabIndex = 3;
			// 
			// label2Text
			// 
			this.label2Text.Location = new System.Drawing.Point(124, 37);
			this.label2Text.Name = "label2Text";
			this.label2Text.Size = new System.Drawing.Size(363, 23);
			this.label2Text.TabIndex = 4;
			// 
			// ProgressForm
			// 
			this.ClientSize = new System.Drawing.Size(558, 103);
			this.Controls.Add(this.label2Text);
			this.Controls.Add(this.label1Text);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.label2Desc);
			this.Controls.Add(this.label1Desc);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "ProgressForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ProgressForm";
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion

		public int ProgressBarMinimum 
		{ 
			get
			{
				return progressBar1.Minimum;
			}
			set
			{
				progressBar1.Minimum = value;				
			}
		} // End of ProgressBarMinimum
		
		public int ProgressBarMaximum 
		{ 
			get
			{
				return progressBar1.Maximum;
			}
			set
			{
				progressBar1.Maximum = value;				
			}
		} // End of ProgressBarMaximum
		
		/// <summary>
		/// ProgressBar rejects values outside Minimum..Maximum. Set the range first, for example
		/// Maximum = 10 before Value = 10.
		/// </summary>
		public int ProgressBarValue 
		{ 
			get
			{
				return progressBar1.Value;
			}
			set
			{
				progressBar1.Value = value;				
				// Pumps pending window messages so the new value paints immediately.
				Application.DoEvents();
			}
		} // End of ProgressBarValue


        public string Label1Desc
        {
            get
            {
                return label1Desc.Text;                
            }
            set
            {
                label1Desc.Text = value;
                Application.DoEvents();
            }
        }

		public string Label1Text 
		{ 
			get
			{
				return label1Text.Text;
			}
			set
			{
				label1Text.Text = value;				
				Application.DoEvents();
			}
		} // End of Label1Text

        public string Label2Desc
        {
            get
            {
                return label2Desc.Text;
            }
            set
            {
                // Unlike the other setters this one does not call DoEvents, so the change shows
                // only at the next message pump.
                label2Desc.Text = value;
                
            }
        }
		
		public string Label2Text 
		{ 
			get
			{
				return label2Text.Text;
			}
			set
			{
                // An empty string is ignored. The previous text stays and nothing is logged.
                if (value == "")
                {
                    return;
                }

				label2Text.Text = value;				
				sb.AppendFormat("{0}\r\n",value); 
				Application.DoEvents();
			}
		} // End of Label2Text
	} // End of ProgressForm
}
