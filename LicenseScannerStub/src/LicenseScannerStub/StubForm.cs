/*
 * Startup stub that hands control to a separately loaded scanner form. Main removes a leftover
 * update zip and refuses to run if another process has the same name. It briefly shows a progress
 * dialog. If the key file is missing next to the executable, Main writes it out from an embedded
 * resource, then loads LicenseScanner.dll from that folder and runs its ScannerForm as the
 * application's main window.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace LicenseScannerStub
{
	/// <summary>
	/// Summary description for StubForm.
	/// </summary>
	public class StubForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;
		private static ProgressForm pf;

		public StubForm()
		{
			InitializeComponent();
		}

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
			this.components = new System.ComponentModel.Container();
			// 
			// StubForm
			// 
			this.Size = new System.Drawing.Size(300, 300);
			this.Text = "Form1";

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			try 
			{				
				// The path is relative to the current directory, not the executable's folder.
				File.Delete("LicenseScannerUpdateNL.zip");

				// If program is already running then don't let it start again.
				Process[] procs = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
				// The list includes this process, so more than one entry means another copy is
				// already running.
				if (procs.Length > 1)
				{
					MessageBox.Show("License Scanner already started.");
					Environment.Exit(0);
				}

				Trace.WriteLine("Current Directory:"+Environment.CurrentDirectory);
				System.Reflection.Assembly assm = System.Reflection.Assembly.GetExecutingAssembly();
				Trace.WriteLine("ASSM:"+assm.CodeBase);

				System.IO.FileInfo fi = new System.IO.FileInfo(assm.CodeBase.Substring(8));

				// Registered only after the steps above, so earlier failures reach the catch below
				// instead.
				AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

				pf = new ProgressForm("Getting Latest Version", "" ,"");

				pf.Show();

				FileInfo keyFile;
				byte[] buffer;

				// The dialog is shown, painted once through the setter's DoEvents, and closed
				// straight away.
				pf.Label2Text = "Starting up License Scanner";
				pf.Close();

				keyFile = new System.IO.FileInfo(Path.Combine(fi.Directory.FullName,"configsecurity.key"));
				// An existing key file is never overwritten, only created when absent.
				if (!keyFile.Exists)
				{
					System.IO.Stream fs = assm.GetManifestResourceStream("LicenseScannerStub.configsecurity.key");

					buffer = new byte[fs.Length];

					fs.Read(buffer,0,buffer.Length);

					fs = keyFile.OpenWrite();

					fs.Write(buffer,0,buffer.Length);

					fs.Close();
				}

				// Load new assembly
				System.Reflection.Assembly scannerAssm = System.Reflection.Assembly.LoadFrom(Path.Combine(fi.Directory.FullName,"LicenseScanner.dll"));

				// Looked up by full type name. Null means the class is not in the loaded assembly.
				Type type = scannerAssm.GetType("LicenseScanner.ScannerForm");

				if (type==null)
				{
					MessageBox.Show("Can't find scanner program. Please contact Zenvoria Customer Support @ 555-555-0100");
				}
				else 
				{
					// Uses the type's parameterless constructor and runs the message loop until
					// that form closes.
					Form fm = scannerAssm.CreateInstance("LicenseScanner.ScannerForm") as Form;

					Application.Run(fm);
				}

				
			}			
			catch (Exception e)
			{				
				MessageBox.Show("StubForm.Main: "+e.Message+", SOURCE: "+e.Source);
			}
		} // end Main

		private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			MessageBox.Show("EX:"+e.ExceptionObject);
		}

		/// <summary>
		/// Starts regsvr32 on ScanW.dll and ScanWex.dll, putting the given switch first; for
		/// example "/u" gives "/u ScanW.dll". It does not wait for either process.
		/// </summary>
		private static void execRegSvr32(string parameter)
		{
			try
			{
				Process.Start("regsvr32.exe ",parameter+" ScanW.dll");							
				Process.Start("regsvr32.exe ",parameter+" ScanWex.dll");							
			} 
			catch (Exception e)
			{
				MessageBox.Show("Can't find regsvr32.exe. You must manually register. Please call Zenvoria Support. Ex Message: "+e.Message);
			}
		} // End of execRegSvr32
	}
}
