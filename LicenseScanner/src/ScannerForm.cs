/*
 * Runs a form that lives in the system tray, watches a card scanner, reads each driver's license
 * and photo through the scanner SDK objects, and opens a CustomerEntry form filled with buyer or
 * co-buyer details. The constructor reads the server and test switches from the command line and
 * loads the login saved beside the executable, or asks for one. It then points the web service at
 * the chosen server, validates the login and caches the lookup lists. OnLoad initialises each SDK
 * library with the license string and starts a timer. Each tick checks for a card, then calibrates
 * or scans it and hands the image to extractData. The server, login and dealer option are kept in
 * static fields that the internal static properties expose.
 */
namespace LicenseScanner
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;
	using System.Text.RegularExpressions;
	using System.Data.SqlClient;
	using System.Net;
	using System.IO;
	using System.Diagnostics;
	using System.Reflection;

	using LicenseScanner;
	using LicenseScanner.TalleZa;
	using LicenseScanner.Controls;
	using LicenseScanner.Data;
	using LicenseScannerStub;
	using SCANWLib;

	public class ScannerForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Colour scheme value given to the scanner before every scan in scanCard.
		/// </summary>
		private const short ScanColorScheme = 4;
		/// <summary>
		/// SDK objects are created and initialised in OnLoad only outside test mode; in test mode
		/// they stay null.
		/// </summary>
		private SLibExClass mSDK_SLib;
		private IdDataClass mSDK_IDData;
		private CBarCodeClass mSDK_Barcode;
		private CImageClass mSDK_Image;
		private COcrClass mSDK_Ocr;
		/// <summary>
		/// Process-wide values set by the constructor and exposed by the internal static
		/// properties; changeLogin also rewrites the fields of _li.
		/// </summary>
		private static string _server;
		private static LoginInfo _li;
		private static bool _aaXchange;
		private string titleText;
		/// <summary>
		/// Built in OnLoad from the temp folder; imgPath is where each scan is written, then read
		/// back and deleted by extractData.
		/// </summary>
		private string imgPath;
		private string facePath;
		private string imageName = "Image-a.jpg";
		/// <summary>
		/// Starting value only; OnLoad replaces it with the user's temp path before any scan can
		/// run.
		/// </summary>
		private string rootPath = @"c:\temp";
		/// <summary>
		/// URI of the running assembly; the constructor strips the file prefix to get a local path
		/// for locating login.config.
		/// </summary>
		private string codebase = Assembly.GetExecutingAssembly().CodeBase;
		/// <summary>
		/// Set when a scan opens a CustomerEntry; while that entry is still open, later scans are
		/// offered as co-buyer data instead.
		/// </summary>
		private bool inScan;
		private LicenseScannerService scannerService;
		private CustomerEntry customerEntry1;
		private FileInfo loginFile;
		/// <summary>
		/// Lookup lists fetched once in the constructor and handed to every CustomerEntry through
		/// SetInfo; the dealer-specific ones use the DealerId validated at startup.
		/// </summary>
		private State[] states;
		private Title[] titles;
		private VehicleMake[] makes;
		private VehicleModel[] models;
		private SalesPerson[] salespeople;
		private SalesPerson[] deskmanagers;
		private Location[] locations;
		/// <summary>
		/// Progress window for the scan being extracted; kept in a field so the tick's catch block
		/// can close it.
		/// </summary>
		private ProgressForm pf;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuContextCalibrate;
		private System.Windows.Forms.MenuItem menuContextClean;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuContextChangeLogin;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuContextQuit;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem fileChangeLogin;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuFileExit;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuHelpAbout;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.MenuItem menuTest;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuItem menuTestScanLicense;
		/// <summary>
		/// True when -test appears on the command line; it skips SDK setup and card polling and
		/// shows the Test menu.
		/// </summary>
		private bool test;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem7;
		private byte[] testImage;


		#region Static members

		/// <summary>
		/// SetForegroundWindow brings a newly shown CustomerEntry in front of other windows.
		/// </summary>
		[DllImport("User32.dll")]
		private static extern bool SetForegroundWindow(IntPtr hwnd);
		[DllImport("User32.dll")]
		private static extern bool DestroyWindow(IntPtr hwnd);
		[DllImport("User32.dll")]
		private static extern bool CloseWindow(IntPtr hwnd);
		[DllImport("User32.dll")]
		private static extern IntPtr GetParent(IntPtr hwnd);

		/// <summary>
		/// Read-only views of the values chosen during construction.
		/// </summary>
		internal static string Server
		{
			get { return _server; }
		}

		internal static LoginInfo Login
		{
			get { return _li; }
		}

		internal static bool AaXchange
		{
			get { return _aaXchange; }
		}

		#endregion

		public ScannerForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Takes the text after -server= up to the next whitespace, matched case-insensitively;
			// the named url group is group 1 because the pattern has no unnamed groups.
			Match server = Regex.Match( Environment.CommandLine, @"-server=(?<url>\S+)", RegexOptions.IgnoreCase );
			if( server.Success )
			{
				_server = server.Groups[1].Value;
			}
			Visible = false;

			//	Check for multiple instances of the same program.
			Process[] processes = Process.GetProcessesByName("LicenseScanner");
			// When another LicenseScanner process is already running, this instance waits five
			// seconds and then carries on; it is not stopped.
			if( processes.Length > 1 )
			{
				System.Threading.Thread.Sleep( 5000 );
			}
			if(codebase.StartsWith("file:///"))
				codebase = codebase.Substring(8);

			FileInfo fi=new FileInfo(codebase);
			loginFile = new FileInfo(System.IO.Path.Combine(fi.Directory.FullName, @"login.config"));
			// login.config holds three lines in order: dealer id, user name, password; changeLogin
			// writes them back in the same order.
			if( loginFile.Exists )
			{
				StreamReader sr = new StreamReader( loginFile.FullName );
				_li = new LoginInfo();
				_li.DealerId = sr.ReadLine();
				_li.UserName = sr.ReadLine();
				_li.Password = sr.ReadLine();
				sr.Close();
			}
			// With no saved file the user is asked for a login before the service is contacted;
			// changeLogin writes the file only if the dialog returns OK.
			if( _li == null )
			{
				_li = new LoginInfo();
				MessageBox.Show( this, "There is no login information. Please enter a user login.", "Add Login Information", MessageBoxButtons.OK );
				changeLogin();
			}
			if( _server == null )
			{
				// default server
				_server = "http://talleza.example";
			}
			titleText = "Zenvoria License Scanner";
			// The title names the server only when it differs from the default one.
			if( _server != "http://talleza.example" )
			{
				titleText += " - " + _server;
			}
			this.Text = titleText;

			scannerService = new LicenseScannerService();

			// Create a URL based on the base, but using the abs path of the default url using the new base.
			Uri newUrl = new Uri( scannerService.Url );
			Uri newBase = new Uri( _server );
			Uri url = new Uri( newBase, newUrl.AbsolutePath );
			scannerService.Url = url.ToString();

			// Runs before the lookups because it repeats until the service accepts a login or the
			// process exits, and it may replace DealerId, which the dealer-specific calls below
			// use.
			validateLogin();
			states = scannerService.GetStates();
			titles = scannerService.GetTitles();
			makes = scannerService.GetMakes();
			models = scannerService.GetModels();
			salespeople = scannerService.GetSalespeople( _li.DealerId );
			deskmanagers = scannerService.GetDeskManagers( _li.DealerId );
			locations = scannerService.GetLocations( _li.DealerId );
			// Case-sensitive substring match: -test anywhere on the command line turns test mode
			// on.
			if( Environment.CommandLine.IndexOf( "-test" ) == -1 )
			{
				this.test = false;
				this.menuTest.Visible = false;
			}
			else
			{
				this.test = true;
				this.menuTest.Visible = true;
				// load an image
				Assembly currentAssembly = Assembly.GetExecutingAssembly();
				// Loads the embedded sample license image that Test > Scan License uses as the
				// buyer photo.
				Stream imgStream = currentAssembly.GetManifestResourceStream( "LicenseScanner.TestLicense.jpg" );
				this.testImage = new byte[ imgStream.Length ];
				imgStream.Read( testImage, 0, testImage.Length );
			}
			// The option counts as enabled only when the service returns exactly "1"; any other
			// value leaves _aaXchange false.
			string aaXchange = scannerService.GetDealerOption( OptionDefinitions.aaXchange, _li.DealerId );
			if( aaXchange == "1" )
			{
				_aaXchange = true;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			// In test mode no SDK objects are created and the timer is never started, so no card
			// is polled for.
			if( ! test )
			{
				mSDK_SLib = new SLibExClass();
				mSDK_IDData = new IdDataClass();
				mSDK_Barcode = new CBarCodeClass();
				mSDK_Image = new CImageClass();
				mSDK_Ocr = new COcrClass();
				//	Initialize SDK Library with zero-terminated string license key 
				//	if SDK library is not activated during initializing, then it will no function means SDK can not work

				string license = "YOUR-SCANSHELL-LICENSE-KEY";
				// Every library must return 1; SLib codes -20, -21 and -4 show their own messages
				// and end the process, and any other failure goes to handleError.
				int nRtn = mSDK_SLib.InitLibrary(license);
				if( nRtn == -20 )
				{
					MessageBox.Show( "The license for the Card Scanner has expired. Please contact Zenvoria for an updated program with a valid Card Scanner License." );
					Environment.Exit(0);
					return;
				}
				if( nRtn == -21 )
				{
					MessageBox.Show( "This license for the Card Scanner is invalid. Please contact Zenvoria for an update program with a new Card Scanner License." );
					Environment.Exit(0);
					return;
				}
				else if(  nRtn == -4 )
				{
					MessageBox.Show( "Card Scanner not found. Please attach the Card Scanner and restart the program.", "No Card Scanner Attached.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification );
					Environment.Exit( 0 );
					return;
				}
				else if( nRtn != 1 )
				{
					handleError( "InitLibrary SLib", nRtn );
					return;
				}

				// The other libraries are set up only after SLib succeeds, in this order; the
				// first failure stops the chain and the timer stays off.
				nRtn = mSDK_IDData.InitLibrary(license);
				if( nRtn != 1)
				{
					handleError( "InitLibrary IDData", nRtn );
					return;
				}
				nRtn = mSDK_Image.InitLibrary(license);
				if( nRtn != 1)
				{
					handleError( "InitLibrary Image", nRtn );
					return;
				}
				nRtn = mSDK_Ocr.InitLibrary( license);
				if( nRtn != 1)
				{
					handleError( "InitLibrary OCR", nRtn );
					return;
				}
				nRtn = mSDK_Barcode.InitLibrary( license);
				if( nRtn != 1)
				{
					handleError( "InitLibrary Barcode", nRtn );
					return;
				}
				// Polling starts only once all five libraries have initialised.
				timer1.Enabled = true;
				timer1.Tick += new EventHandler(timer1_Tick);
			}
			// These run in test mode too; the early returns above skip them.
			rootPath = Path.GetTempPath();
			imgPath = Path.Combine( rootPath, imageName );
			facePath = Path.Combine( rootPath, "face.bmp" );
			notifyIcon1.Visible = true;
			// Starts minimised with the tray icon shown; the constructor already hid the form.
			WindowState = FormWindowState.Minimized;
		}

		private void changeLogin()
		{
			// The dialog opens prefilled with the current values; OK copies the new values into
			// _li and overwrites login.config, while any other result leaves both unchanged.
			ChangeLoginForm clf=new ChangeLoginForm();
			clf.DealerID = _li.DealerId;
			clf.UserName = _li.UserName;
			clf.PassWord = _li.Password;

			if(clf.ShowDialog(this)==DialogResult.OK){
				
				_li.DealerId=clf.DealerID;
				_li.UserName=clf.UserName;
				_li.Password=clf.PassWord;

				StreamWriter sw=new StreamWriter(loginFile.FullName);
				sw.WriteLine(_li.DealerId);
				sw.WriteLine(_li.UserName);
				sw.WriteLine(_li.Password);
				sw.Close();
			}
		}

		private void validateLogin()
		{
			// Repeats until ValidateLogin returns a positive employee id; a thrown error shows its
			// message and leaves employeeId at zero or below, so it counts as a failed attempt.
			// Answering No ends the process.
			int employeeId = 0;
			do
			{
				try	{
					employeeId = this.scannerService.ValidateLogin( Assembly.GetExecutingAssembly().FullName, _li.DealerId, _li.UserName, _li.Password );
				}
				catch( Exception ex )
				{
					MessageBox.Show( "Error in Validating Login:" + ex.Message );
				}
				if( employeeId <= 0 )
				{
					DialogResult result = MessageBox.Show( this, "Login information is incorrect. Do you want to enter new login information? (If you answer \"No\", the License Scanner will exit, and you will not be able to scan in a new license.", "Change Login Info",
						MessageBoxButtons.YesNo, MessageBoxIcon.Hand );
					if( result == DialogResult.Yes )
					{
						this.changeLogin();
					}
					else
					{
						Environment.Exit( 0 );
					}
				}
			} while( employeeId <= 0 );
		}

		/// <summary>
		/// Reports the function name and SDK code, offers to start a new copy from the assembly
		/// CodeBase, then asks the application to exit; callers return right after it.
		/// </summary>
		private void handleError( string function, int error )
		{
			MessageBox.Show( string.Format( 
				"An error has occurred in the application.\nPlease report this error to Zenvoria: (555) 555-0100\n\nFunction: {0}\nError: {1}",
				function, error ) );
			if( MessageBox.Show(
				"The application will shutdown. Would you like to restart?",
				"Restart?", MessageBoxButtons.YesNo ) == DialogResult.Yes )
			{
				Trace.WriteLine( "CODEBASE:" + Assembly.GetExecutingAssembly().CodeBase );
				Process.Start( Assembly.GetExecutingAssembly().CodeBase );
			}
			Application.Exit();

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScannerForm));
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuContextCalibrate = new System.Windows.Forms.MenuItem();
			this.menuContextClean = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuContextChangeLogin = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuContextQuit = new System.Windows.Forms.MenuItem();
			this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.fileChangeLogin = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuFileExit = new System.Windows.Forms.MenuItem();
			this.menuTest = new System.Windows.Forms.MenuItem();
			this.menuTestScanLicense = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuHelpAbout = new System.Windows.Forms.MenuItem();
			this.label1 = new System.Windows.Forms.Label();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// notifyIcon1
			// 
			this.notifyIcon1.ContextMenu = this.contextMenu1;
			this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
			this.notifyIcon1.Text = "Zenvoria License Scanner";
			this.notifyIcon1.Visible = true;
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuContextCalibrate,
																						 this.menuContextClean,
																						 this.menuItem3,
																						 this.menuContextChangeLogin,
																						 this.menuItem6,
																						 this.menuContextQuit});
			this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
			// 
			// menuContextCalibrate
			// 
			this.menuContextCalibrate.Index = 0;
			this.menuContextCalibrate.Text = "&Calibrate";
			this.menuContextCalibrate.Click += new System.EventHandler(this.menuContextCalibrate_Click);
			// 
			// menuContextClean
			// 
			this.menuContextClean.Index = 1;
			this.menuContextClean.Text = "C&lean";
			this.menuContextClean.Click += new System.EventHandler(this.menuContextClean_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.Text = "-";
			// 
			// menuContextChangeLogin
			// 
			this.menuContextChangeLogin.Index = 3;
			this.menuContextChangeLogin.Text = "Change L&ogin";
			this.menuContextChangeLogin.Click += new System.EventHandler(this.fileChangeLogin_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 4;
			this.menuItem6.Text = "-";
			// 
			// menuContextQuit
			// 
			this.menuContextQuit.Index = 5;
			this.menuContextQuit.Text = "&Quit";
			this.menuContextQuit.Click += new System.EventHandler(this.menuFileExit_Click);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItem1,
																					   this.menuTest,
																					   this.menuItem2});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.fileChangeLogin,
																					   this.menuItem5,
																					   this.menuItem7,
																					   this.menuItem4,
																					   this.menuFileExit});
			this.menuItem1.Text = "&File";
			// 
			// fileChangeLogin
			// 
			this.fileChangeLogin.Index = 0;
			this.fileChangeLogin.Text = "&Change Login";
			this.fileChangeLogin.Click += new System.EventHandler(this.fileChangeLogin_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 3;
			this.menuItem4.Text = "-";
			// 
			// menuFileExit
			// 
			this.menuFileExit.Index = 4;
			this.menuFileExit.Text = "E&xit";
			this.menuFileExit.Click += new System.EventHandler(this.menuFileExit_Click);
			// 
			// menuTest
			// 
			this.menuTest.Index = 1;
			this.menuTest.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuTestScanLicense});
			this.menuTest.Text = "&Test";
			// 
			// menuTestScanLicense
			// 
			this.menuTestScanLicense.Index = 0;
			this.menuTestScanLicense.Shortcut = System.Windows.Forms.Shortcut.CtrlT;
			this.menuTestScanLicense.Text = "&Scan License";
			this.menuTestScanLicense.Click += new System.EventHandler(this.menuTestScanLicense_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 2;
			this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuHelpAbout});
			this.menuItem2.Text = "&Help";
			// 
			// menuHelpAbout
			// 
			this.menuHelpAbout.Index = 0;
			this.menuHelpAbout.Text = "&About";
			this.menuHelpAbout.Click += new System.EventHandler(this.menuHelpAbout_Click);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Verdana", 32F);
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(568, 392);
			this.label1.TabIndex = 0;
			this.label1.Text = "Waiting for driver\'s license to scan.";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 1;
			this.menuItem5.Text = "Calibrate";
			this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 2;
			this.menuItem7.Text = "Clean";
			this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
			// 
			// ScannerForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(584, 409);
			this.Controls.Add(this.label1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.Name = "ScannerForm";
			this.Text = "Zenvoria License Scanner";
			this.ResumeLayout(false);

		}
		#endregion

		private void timer1_Tick(object sender, EventArgs e)
		{
			// make sure that we are not trying to do this in another thread; the timer waits while a card is
			// handled, as the message boxes on the way would let it tick again on this thread
			timer1.Enabled = false;
			try
			{
				// Takes the same lock as the tray Calibrate and Clean items.
				lock( this )
				{
					// A card in the tray is handled once per tick: calibration when the SDK
					// reports a need for it, otherwise a scan and extraction. The progress bar
					// maximum of 13 covers extractData's values, which run from 1 up to 12.
					if( mSDK_SLib.PaperInTray == 1 )
					{
						if( mSDK_SLib.IsNeedCalibration == 1 )
						{
							this.calibrateScanner();
						}
						else
						{
							scanCard();
							pf = new ProgressForm( "Scanning License Data", "Please Wait", "" );
							pf.ProgressBarMaximum = 13;
							pf.Show();
							pf.ProgressBarValue = 0;
							extractData( pf );
							pf.Close();
							pf = null;
						}
					}
				}
			}
			catch( Exception ex )
			{
				// pf is non-null only while extraction runs, so a failure there closes the
				// progress window before the exception text is shown.
				if( pf != null )
					pf.Close();
				MessageBox.Show( "EX:" + ex );
			}
			finally
			{
				// Re-enabled on every path, so polling resumes after errors and after cancelled
				// dialogs.
				timer1.Enabled = true;
			}
		}

		/// <summary>
		/// Does nothing in test mode. After OK it waits for a card in the tray, then calibrates;
		/// after Cancel the next tick asks again while the SDK still reports the need.
		/// </summary>
		private void calibrateScanner()
		{
			if( ! test)
			{
				DialogResult result = MessageBox.Show( "The scanner needs to be calibrated. Please insert the calibration card and hit OK.", "Calibrate Scanner", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification );
				if( result == DialogResult.OK )
				{
					while( mSDK_SLib.PaperInTray == 0 )
					{
					}
					mSDK_SLib.CalibrateScanner();
				}
			}
		}

		private void scanCard()
		{
			// The size, resolution and colour settings are applied before every scan; the image is
			// written to imgPath, which extractData reads.
			mSDK_SLib.ScanHeight = -1;
			mSDK_SLib.ScanWidth = -1;
			mSDK_SLib.ScannerColorScheme = ScanColorScheme;
			mSDK_SLib.Resolution = 300;
			mSDK_SLib.ScanToFileEx( this.imgPath );
		}

		private void extractData( ProgressForm pf )
		{
			MessageBox.Show( imgPath );
			// Tries up to four orientations. Each pass detects the state and processes the image,
			// and a result of -2 rotates the image and tries again, so the bar shows 1, 2, 3, then
			// 4, 5, 6, and so on. Pass i=3 reports 360 degrees; when it also fails, the loop ends
			// and the retry message is shown.
			for( int i = 0 ; i < 4; i ++ )
			{
				// Detect what state this license is from
				pf.Label2Text = "Detecting State";
				pf.ProgressBarValue = 3 * i + 1;
				int detectCode = mSDK_IDData.AutoDetectState( imgPath );
				pf.Label2Text = "Processing Card";
				pf.ProgressBarValue = 3 * i + 2;
				int procResult = mSDK_IDData.ProcState( imgPath, detectCode );
				if( procResult == -2 )
				{
					// If it cannot process the card, rotate the card and try again.
					pf.ProgressBarValue = 3 * i + 3;
					pf.Label2Text = string.Format( "Rotating Image {0} degrees", 90 * ( i + 1 ) );
					mSDK_Image.RotateImage( "", 1, 0, "" );
				}
				else if( procResult != 1 )
				{
					handleError( "ProcState", procResult );
					return;
				}
				else
				{
					// save a rotated copy of image
					mSDK_Image.RotateImage( "", 0, 0, imgPath );
					pf.Label2Text = "Importing Data";
					pf.ProgressBarValue = 12;
					procResult = mSDK_IDData.RefreshData();
					// The scanned file becomes the photo bytes and is then deleted, so each scan
					// writes a fresh file.
					FileStream fs = new FileStream( imgPath, FileMode.Open );
					byte[] photo = new byte[fs.Length];
					fs.Read( photo, 0, photo.Length );
					fs.Close();
					System.IO.File.Delete( imgPath );
					// A zip shorter than five characters is treated as a partial read; the user is
					// warned, but the data is still used.
					if( mSDK_IDData.Zip.Length < 5 )
					{
						MessageBox.Show( "Unable to read entire license. Please rescan." );
					}
					// A new CustomerEntry opens for the first scan or after the previous entry was
					// closed, since customerEntry1_Closed sets the field to null; otherwise the
					// user chooses how the scan joins the open entry.
					if( ! inScan || customerEntry1 == null )
					{
						inScan = true;
						customerEntry1 = new CustomerEntry();
						customerEntry1.SetInfo( _li.DealerId, scannerService, states, titles, makes, models, salespeople, deskmanagers, locations );
						customerEntry1.WindowState = FormWindowState.Maximized;
						customerEntry1.BuyerImage = photo;
						customerEntry1.CoBuyerImage = null;

						customerEntry1.Closed += new EventHandler(customerEntry1_Closed);

						SetBuyerInfo();
						customerEntry1.Show();
						// Needed because this form sits minimised in the tray while the entry form
						// appears.
						ScannerForm.SetForegroundWindow( customerEntry1.Handle );
					}
					else
					{
						// Cancel drops this scan, Yes adds it as the co-buyer, and No swaps the
						// people. With buyer A open and card B scanned, No gives buyer B with B's
						// photo and co-buyer A with A's photo.
						SetCobuyerInfo sc = new SetCobuyerInfo();
						DialogResult dr = sc.ShowDialog( this );
						if( dr == DialogResult.Cancel )
						{
							return;
						}
						else if( dr == DialogResult.Yes )
						{
							SetCoBuyerInfo();
							customerEntry1.CoBuyerImage = photo;
						}
						else if( dr == DialogResult.No )
						{
							SetBuyerAsCobuyer();
							SetBuyerInfo();
							// The previous buyer photo is copied before BuyerImage is replaced,
							// and the copy becomes the co-buyer photo.
							byte[] tempImage = new byte[customerEntry1.BuyerImage.Length];
							customerEntry1.BuyerImage.CopyTo( tempImage, 0 );
							customerEntry1.BuyerImage = photo;
							customerEntry1.CoBuyerImage = tempImage;
						}
					}
					return;
				}
			}
			MessageBox.Show( "This card did not scan properly. Please retry scanning the card.\nIf you continue to have problems, manually enter the data." );
		}

		/// <summary>
		/// Copies the fields of the last processed card from mSDK_IDData into the buyer and address
		/// fields of customerEntry1.
		/// </summary>
		private void SetBuyerInfo()
		{
			customerEntry1.BuyerFirstName = mSDK_IDData.NameFirst;
			customerEntry1.BuyerMiddleName = mSDK_IDData.NameMiddle;
			customerEntry1.BuyerLastName = mSDK_IDData.NameLast;
			customerEntry1.MailingAddress = mSDK_IDData.Address;
			customerEntry1.City = mSDK_IDData.City;
			customerEntry1.State = mSDK_IDData.State;
			customerEntry1.Zip = mSDK_IDData.Zip;
			customerEntry1.BuyerLicense = mSDK_IDData.license;
			customerEntry1.BuyerBirthDate = mSDK_IDData.DateOfBirth;
			customerEntry1.State = mSDK_IDData.State;
		}

		/// <summary>
		/// Only the co-buyer's names, license and birth date are set; the address fields keep the
		/// buyer's values.
		/// </summary>
		private void SetCoBuyerInfo()
		{
			customerEntry1.CoBuyerFirstName = mSDK_IDData.NameFirst;
			customerEntry1.CoBuyerMiddleName = mSDK_IDData.NameMiddle;
			customerEntry1.CoBuyerLastName = mSDK_IDData.NameLast;
			customerEntry1.CobuyerLicense = mSDK_IDData.license;
			customerEntry1.CobuyerBirthDate = mSDK_IDData.DateOfBirth;
		}

		/// <summary>
		/// Must run before SetBuyerInfo in the swap case, because SetBuyerInfo overwrites the buyer
		/// fields copied here.
		/// </summary>
		private void SetBuyerAsCobuyer()
		{
			customerEntry1.CoBuyerFirstName = customerEntry1.BuyerFirstName;
			customerEntry1.CoBuyerMiddleName = customerEntry1.BuyerMiddleName;
			customerEntry1.CoBuyerLastName = customerEntry1.BuyerLastName;
			customerEntry1.CobuyerLicense = customerEntry1.BuyerLicense;
			customerEntry1.CobuyerBirthDate = customerEntry1.BuyerBirthDate;
		}

		/// <summary>
		/// base.OnClosing runs first. Unless WndProc has set loggingOff, the user must confirm, and
		/// answering No cancels the close.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing (e);

			if( ! loggingOff && MessageBox.Show( this, "Are you sure you wish to shutdown this program? You will not be able to scan licenses until it is restarted", 
				"Confirm Quit", MessageBoxButtons.YesNo, MessageBoxIcon.Hand )
				== DialogResult.No )
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// The tray Calibrate item shows no prompt: it waits for a card in the tray, then
		/// calibrates.
		/// </summary>
		private void menuContextCalibrate_Click(object sender, System.EventArgs e)
		{
			lock( this )
			{
				while(this.mSDK_SLib.PaperInTray==0)
				{
					// wait until the card is entered.
				}
				this.mSDK_SLib.CalibrateScanner();
			}
		}
	
		/// <summary>
		/// Same wait as Calibrate, then runs the SDK cleaning routine.
		/// </summary>
		private void menuContextClean_Click(object sender, System.EventArgs e)
		{
			lock( this )
			{
				while( this.mSDK_SLib.PaperInTray == 0 )
				{
					// wait until the card is entered.
				}
				this.mSDK_SLib.Clean();
			}
		}
		
		private void menuContextQuit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Shared by File &gt; Change Login and the tray item. After saving and revalidating it
		/// exits, because the dealer-specific lists were loaded in the constructor with the earlier
		/// DealerId.
		/// </summary>
		private void fileChangeLogin_Click(object sender, System.EventArgs e)
		{
			this.changeLogin();
			this.validateLogin();
			MessageBox.Show( "Please restart the LicenseScanner to work with the updated login" );
			Application.Exit();
		}
		
		/// <summary>
		/// Handles both File &gt; Exit and the tray Quit item.
		/// </summary>
		private void menuFileExit_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}


		/// <summary>
		/// Shows the SDK version; any failure in reading it, including mSDK_SLib being null in test
		/// mode, shows the fallback message.
		/// </summary>
		private void menuHelpAbout_Click(object sender, System.EventArgs e)
		{
			try
			{
				MessageBox.Show( string.Format( "Zenvoria License Scanner. Version 2.0d\nScanShell v{0}", mSDK_SLib.Version ) );
			}
			catch
			{
				MessageBox.Show( "Exception in about. Is the scanner plugged in?" );
			}
		}

		/// <summary>
		/// Clearing the field makes the next scan open a fresh CustomerEntry instead of offering
		/// co-buyer choices.
		/// </summary>
		private void customerEntry1_Closed(object sender, EventArgs e)
		{
			customerEntry1 = null;
		}

		/// <summary>
		/// Opens an entry filled with fixed sample buyer data and the embedded test image, with no
		/// SDK involved; it replaces any reference held in customerEntry1.
		/// </summary>
		private void menuTestScanLicense_Click(object sender, System.EventArgs e)
		{
			customerEntry1 = new CustomerEntry();
			customerEntry1.SetInfo( _li.DealerId, scannerService, states, titles, makes, models, salespeople, deskmanagers, locations );
			customerEntry1.WindowState = FormWindowState.Maximized;
			customerEntry1.BuyerImage = this.testImage;
			customerEntry1.CoBuyerImage = null;

			customerEntry1.Closed += new EventHandler(customerEntry1_Closed);

			customerEntry1.BuyerFirstName = "Test";
			customerEntry1.BuyerMiddleName = "A";
			customerEntry1.BuyerLastName = "User";
			customerEntry1.MailingAddress = "123 Test Street";
			customerEntry1.City = "Test City";
			customerEntry1.State = "VA";
			customerEntry1.Zip = "23456";
			customerEntry1.BuyerLicense= "123-45-6789";
			customerEntry1.BuyerBirthDate = "1/1/1970";
			customerEntry1.Show();
			ScannerForm.SetForegroundWindow( customerEntry1.Handle );
		}

		private void contextMenu1_Popup(object sender, System.EventArgs e)
		{
		}



		/// <summary>
		/// Managed class used to abstract away file handling methods
		/// </summary>
		public class FileHandler
		{
			#region Constructor
			/// <summary>
			/// Empty constructor
			/// </summary>
			public FileHandler()
			{}
		
			#endregion

			#region Methods

			/// <summary>
			/// DownloadFile : Method used to download a file from the net to a specified location
			/// </summary>
			/// <param name="from">Web Location</param>
			/// <param name="to">Local Location</param>
			/// <returns>bool</returns>
			public bool DownloadFile(string from,string to)
			{
				// Reads the response into memory in chunks of up to 1000 bytes, then creates or
				// overwrites the target file. Any exception, including an HTTP error status thrown
				// by GetResponse, returns false.
				try
				{
					HttpWebRequest Request = WebRequest.Create(from) as HttpWebRequest;
					using (HttpWebResponse Response = Request.GetResponse() as HttpWebResponse)
					{
						byte[] bArr = new byte[1000];
						int iSize = 0,iFinishSize = 0;
						MemoryStream ms = new MemoryStream();
						// -1 is an answer of unknown length, as a chunked one
						if (Response.ContentLength != 0)
						{
							while ((iSize = Response.GetResponseStream().Read(bArr, 0, bArr.Length)) != 0)
							{
								iFinishSize += iSize;
								ms.Write(bArr, 0, iSize);                    
							}
						}
						// The file is written even when nothing was read, so an empty response
						// leaves an empty file.
						FileStream fs = new FileStream(to, FileMode.Create);
						bArr = ms.ToArray();
						fs.Write(bArr, 0, bArr.Length);
						fs.Close();
						return true;
					}
				}
				catch(Exception)
				{
					return false;
				}
			}
			#endregion
		}

		/// <summary>
		/// File &gt; Calibrate prompts first, then waits for a card in the tray before calibrating;
		/// Cancel does nothing.
		/// </summary>
		private void menuItem5_Click(object sender, System.EventArgs e)
		{
			DialogResult result = MessageBox.Show( "The scanner needs to be calibrated. Please insert the calibration card and hit OK.", "Calibrate Scanner", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification );
			if( result == DialogResult.OK )
			{
				while( mSDK_SLib.PaperInTray == 0 )
				{
				}
				mSDK_SLib.CalibrateScanner();
			}
		}

		/// <summary>
		/// File &gt; Clean follows the same prompt-then-wait order, then runs the cleaning routine.
		/// </summary>
		private void menuItem7_Click(object sender, System.EventArgs e)
		{
			DialogResult result = MessageBox.Show( "This option will clean the scanner. Please insert the cleaning card and hit OK.", "Calibrate Scanner", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification );
			if( result == DialogResult.OK )
			{
				while( mSDK_SLib.PaperInTray == 0 )
				{
				}
				mSDK_SLib.Clean();
			}
		}

		/// <summary>
		/// Set only by WndProc; once set, OnClosing closes without asking.
		/// </summary>
		private bool loggingOff;
		protected override void WndProc(ref Message m)
		{
			// Message 0x11 sets loggingOff; the message still goes on to the base handler.
			if( m.Msg == 0x11 )
			{
				this.loggingOff = true;
			}
			base.WndProc (ref m);
		}
	}
}
