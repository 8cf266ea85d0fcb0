/*
 * Registers a component and opens up folder permissions during setup, then starts the installed
 * program. After installation it looks for regsvr32.exe in several fixed Windows folders and runs
 * it on scanw.dll. On commit it works out the local path of the executing assembly. It then grants
 * the Users group change rights on that assembly's folder and launches the assembly file from that
 * folder. Every process is started without waiting for it to finish.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;



namespace LicenseScanner
{
	/// <summary>
	/// Summary description for LicenseScannerInstall.
	/// </summary>
	[RunInstaller(true)]
	public class LicenseScannerInstall : System.Configuration.Install.Installer
	{
		private System.ComponentModel.Container components = null;

		public LicenseScannerInstall()
		{
			// This call is required by the Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		protected override void OnAfterInstall(System.Collections.IDictionary savedState)
		{

			// Look for regsvr32.exe in XP, Windows 7 32 bit, and Windows 7 64 bit.

			FileInfo regsvr32 = new FileInfo(@"c:\windows\syswow64\regsvr32.exe");
			// The 64-bit folder is tried first, so on a 64-bit system the 32-bit regsvr32 is the
			// one that runs.
			if (!regsvr32.Exists)
				regsvr32 = new FileInfo(@"c:\windows\system32\regsvr32.exe");

			if (!regsvr32.Exists)
				regsvr32 = new FileInfo(@"c:\winnt\system32\regsvr32.exe");

			if (!regsvr32.Exists)
				regsvr32 = new FileInfo(@"c:\winnt\system32\regsvr32.exe");

			// Stops without registering, but the install itself does not fail.
			if (!regsvr32.Exists)
			{
				System.Windows.Forms.MessageBox.Show("Can't find regsvr32.exe. You must manually register. Please call Zenvoria Support.");
				return;
			}

			ProcessStartInfo info = new ProcessStartInfo(regsvr32.FullName,"scanw.dll"); 
			// Setup does not wait here and never sees the exit code, so a failed registration goes
			// unnoticed.
			Process.Start(info);

		}

		/// <summary>
		/// Runs after the base commit, so any failure below leaves the installation committed.
		/// </summary>
		public override void Commit(System.Collections.IDictionary savedState)
		{
			// Get assembly info to launch
			base.Commit(savedState);
			System.Reflection.Assembly assm = System.Reflection.Assembly.GetExecutingAssembly();
			Trace.WriteLine("ASSM:"+assm.FullName+":"+assm.CodeBase);

			try 
			{
				string fileName = assm.CodeBase;

				if (fileName.StartsWith("file:///"))
				{
					fileName=fileName.Substring(8);
				}

				System.IO.FileInfo fi = new System.IO.FileInfo(fileName);

				/* by default the directory does not inherit the security from C:\Program Files
				 * so the user does not have permission to update or delete files from it which we need
				 * to do for Silent Updates. We need to give permissions by executing the command
				 * cacls "C:\Program files\Zenvoria\License XML Files" /T /E /G Users:C
				 * (change: read, write and delete; full control would also let users rewrite the permissions)
				 */

				try
				{
					// cacls.exe is looked up in the system directory of the running Windows.
					System.IO.FileInfo cacls = new System.IO.FileInfo(Path.Combine(Environment.SystemDirectory,"cacls.exe"));

					ProcessStartInfo psi = new ProcessStartInfo(cacls.FullName);

					// Normalize License directory
                    psi.Arguments = string.Format("\"{0}\" /T /E /G Users:C",fi.Directory.FullName);
					psi.CreateNoWindow=true;
					psi.UseShellExecute=true;
					psi.WindowStyle=ProcessWindowStyle.Hidden;
					// This is not awaited, so the program launched below may start before the
					// permissions change.
					Process.Start(psi);
				}
				catch (Exception e)
				{
					MessageBox.Show("Security not updated. The file permissions will need to be set manually.\nEX:"+e.Message);
				}

				// Starts the executing assembly's own file, with its folder as the working
				// directory.
				ProcessStartInfo info = new ProcessStartInfo(fileName);
				info.WorkingDirectory=fi.Directory.FullName;

				Process.Start(info);
			} 
			catch (Exception e)
			{
				// Errors here are only written to the trace output, and the user is not told.
				Trace.WriteLine("EX:"+e);
			}
		}
	}
}
