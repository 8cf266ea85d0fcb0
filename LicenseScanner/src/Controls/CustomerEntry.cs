/*
 * Entry form for the buyer and co-buyer, their address, and the vehicle, staff and location
 * choices. SetInfo must run before Save, because it stores the dealer id and service that the
 * click handler uses and fills the drop-down lists. Text properties map directly onto the text
 * boxes, and the image properties keep the raw bytes while showing a decoded picture. Save gathers
 * every field and maps each unselected list to id 0. It then sends everything in a single
 * UploadLicenses call and closes the form.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LicenseScanner.Data;
using LicenseScanner.TalleZa;

namespace LicenseScanner.Controls
{
	/// <summary>
	/// The buyer and co-buyer read from their licenses, with the dealer's lists to choose from; Save uploads the customer.
	/// </summary>
	public class CustomerEntry : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox textBuyerFirstName;
		private System.Windows.Forms.TextBox textBuyerMiddleName;
		private System.Windows.Forms.TextBox textBuyerLastName;
		private System.Windows.Forms.TextBox textBuyerLicense;
		private System.Windows.Forms.TextBox textBuyerBirthDate;
		private System.Windows.Forms.TextBox textCoBuyerFirstName;
		private System.Windows.Forms.TextBox textCoBuyerMiddleName;
		private System.Windows.Forms.TextBox textCoBuyerLastName;
		private System.Windows.Forms.TextBox textCobuyerLicense;
		private System.Windows.Forms.TextBox textCobuyerBirthDate;
		private System.Windows.Forms.TextBox textMailingAddress;
		private System.Windows.Forms.TextBox textCity;
		private System.Windows.Forms.TextBox textZip;
		private System.Windows.Forms.ComboBox comboTitle;
		private System.Windows.Forms.ComboBox comboState;
		private System.Windows.Forms.ComboBox comboMake;
		private System.Windows.Forms.ComboBox comboModel;
		private System.Windows.Forms.ComboBox comboSalesperson;
		private System.Windows.Forms.ComboBox comboDeskManager;
		private System.Windows.Forms.ComboBox comboLocation;
		private System.Windows.Forms.PictureBox pictureBuyer;
		private System.Windows.Forms.PictureBox pictureCoBuyer;
		private System.Windows.Forms.Button buttonSave;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Null until SetInfo is called, so clicking Save before that call throws a
		/// NullReferenceException on service.
		/// </summary>
		private string dealerId;
		private LicenseScannerService service;
		/// <summary>
		/// The original bytes are kept for the upload; the picture box only shows a decoded copy.
		/// </summary>
		private byte[] buyerImage;
		private byte[] coBuyerImage;

		public CustomerEntry()
		{
			InitializeComponent();
		}

		/// <summary>
		/// AddRange appends, so a second call lists every entry twice. Each list shows the member
		/// named in its DisplayMember, for example Name for salespeople and Abbreviation for
		/// states.
		/// </summary>
		public void SetInfo( string dealerId, LicenseScannerService service, State[] states, Title[] titles, VehicleMake[] makes, VehicleModel[] models, SalesPerson[] salespeople, SalesPerson[] deskmanagers, Location[] locations )
		{
			this.dealerId = dealerId;
			this.service = service;
			comboState.Items.AddRange( states );
			comboTitle.Items.AddRange( titles );
			comboMake.Items.AddRange( makes );
			comboModel.Items.AddRange( models );
			comboSalesperson.Items.AddRange( salespeople );
			comboDeskManager.Items.AddRange( deskmanagers );
			comboLocation.Items.AddRange( locations );
		}

		public string BuyerFirstName
		{
			get { return textBuyerFirstName.Text; }
			set { textBuyerFirstName.Text = value; }
		}

		public string BuyerMiddleName
		{
			get { return textBuyerMiddleName.Text; }
			set { textBuyerMiddleName.Text = value; }
		}

		public string BuyerLastName
		{
			get { return textBuyerLastName.Text; }
			set { textBuyerLastName.Text = value; }
		}

		public string BuyerLicense
		{
			get { return textBuyerLicense.Text; }
			set { textBuyerLicense.Text = value; }
		}

		public string BuyerBirthDate
		{
			get { return textBuyerBirthDate.Text; }
			set { textBuyerBirthDate.Text = value; }
		}

		public string CoBuyerFirstName
		{
			get { return textCoBuyerFirstName.Text; }
			set { textCoBuyerFirstName.Text = value; }
		}

		public string CoBuyerMiddleName
		{
			get { return textCoBuyerMiddleName.Text; }
			set { textCoBuyerMiddleName.Text = value; }
		}

		public string CoBuyerLastName
		{
			get { return textCoBuyerLastName.Text; }
			set { textCoBuyerLastName.Text = value; }
		}

		public string CobuyerLicense
		{
			get { return textCobuyerLicense.Text; }
			set { textCobuyerLicense.Text = value; }
		}

		public string CobuyerBirthDate
		{
			get { return textCobuyerBirthDate.Text; }
			set { textCobuyerBirthDate.Text = value; }
		}

		public string MailingAddress
		{
			get { return textMailingAddress.Text; }
			set { textMailingAddress.Text = value; }
		}

		public string City
		{
			get { return textCity.Text; }
			set { textCity.Text = value; }
		}

		/// <summary>
		/// Uses comboState.Text rather than the selected item, because this combo is not a
		/// DropDownList and accepts typed text. When an item is picked, the text is its
		/// Abbreviation.
		/// </summary>
		public string State
		{
			get { return comboState.Text; }
			set { comboState.Text = value; }
		}

		public string Zip
		{
			get { return textZip.Text; }
			set { textZip.Text = value; }
		}

		/// <summary>
		/// Setting null clears the picture. Bytes that are not a readable image make
		/// Image.FromStream throw from this setter.
		/// </summary>
		public byte[] BuyerImage
		{
			get { return buyerImage; }
			set
			{
				buyerImage = value;
				pictureBuyer.Image = toImage( value );
			}
		}

		public byte[] CoBuyerImage
		{
			get { return coBuyerImage; }
			set
			{
				coBuyerImage = value;
				pictureCoBuyer.Image = toImage( value );
			}
		}

		/// <summary>
		/// Null yields no image, which leaves the picture box empty.
		/// </summary>
		private static Image toImage( byte[] photo )
		{
			if( photo == null )
			{
				return null;
			}
			return Image.FromStream( new MemoryStream( photo ) );
		}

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
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.textBuyerFirstName = new System.Windows.Forms.TextBox();
			this.textBuyerMiddleName = new System.Windows.Forms.TextBox();
			this.textBuyerLastName = new System.Windows.Forms.TextBox();
			this.textBuyerLicense = new System.Windows.Forms.TextBox();
			this.textBuyerBirthDate = new System.Windows.Forms.TextBox();
			this.textCoBuyerFirstName = new System.Windows.Forms.TextBox();
			this.textCoBuyerMiddleName = new System.Windows.Forms.TextBox();
			this.textCoBuyerLastName = new System.Windows.Forms.TextBox();
			this.textCobuyerLicense = new System.Windows.Forms.TextBox();
			this.textCobuyerBirthDate = new System.Windows.Forms.TextBox();
			this.textMailingAddress = new System.Windows.Forms.TextBox();
			this.textCity = new System.Windows.Forms.TextBox();
			this.textZip = new System.Windows.Forms.TextBox();
			this.comboTitle = new System.Windows.Forms.ComboBox();
			this.comboState = new System.Windows.Forms.ComboBox();
			this.comboMake = new System.Windows.Forms.ComboBox();
			this.comboModel = new System.Windows.Forms.ComboBox();
			this.comboSalesperson = new System.Windows.Forms.ComboBox();
			this.comboDeskManager = new System.Windows.Forms.ComboBox();
			this.comboLocation = new System.Windows.Forms.ComboBox();
			this.pictureBuyer = new System.Windows.Forms.PictureBox();
			this.pictureCoBuyer = new System.Windows.Forms.PictureBox();
			this.buttonSave = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 11);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(96, 20);
			this.label1.Text = "Buyer:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 39);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(96, 20);
			this.label2.Text = "License / Birth:";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 67);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(96, 20);
			this.label3.Text = "Co-buyer:";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 95);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(96, 20);
			this.label4.Text = "License / Birth:";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 123);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(96, 20);
			this.label5.Text = "Address:";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 151);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(96, 20);
			this.label6.Text = "City / State / Zip:";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(8, 179);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(96, 20);
			this.label7.Text = "Vehicle:";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(8, 207);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(96, 20);
			this.label8.Text = "Salesperson:";
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(8, 235);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(96, 20);
			this.label9.Text = "Desk Manager:";
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(8, 263);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(96, 20);
			this.label10.Text = "Location:";
			// 
			// textBuyerFirstName
			// 
			this.textBuyerFirstName.Location = new System.Drawing.Point(172, 8);
			this.textBuyerFirstName.Name = "textBuyerFirstName";
			this.textBuyerFirstName.Size = new System.Drawing.Size(120, 20);
			this.textBuyerFirstName.TabIndex = 1;
			// 
			// textBuyerMiddleName
			// 
			this.textBuyerMiddleName.Location = new System.Drawing.Point(296, 8);
			this.textBuyerMiddleName.Name = "textBuyerMiddleName";
			this.textBuyerMiddleName.Size = new System.Drawing.Size(60, 20);
			this.textBuyerMiddleName.TabIndex = 2;
			// 
			// textBuyerLastName
			// 
			this.textBuyerLastName.Location = new System.Drawing.Point(360, 8);
			this.textBuyerLastName.Name = "textBuyerLastName";
			this.textBuyerLastName.Size = new System.Drawing.Size(140, 20);
			this.textBuyerLastName.TabIndex = 3;
			// 
			// textBuyerLicense
			// 
			this.textBuyerLicense.Location = new System.Drawing.Point(108, 36);
			this.textBuyerLicense.Name = "textBuyerLicense";
			this.textBuyerLicense.Size = new System.Drawing.Size(184, 20);
			this.textBuyerLicense.TabIndex = 4;
			// 
			// textBuyerBirthDate
			// 
			this.textBuyerBirthDate.Location = new System.Drawing.Point(296, 36);
			this.textBuyerBirthDate.Name = "textBuyerBirthDate";
			this.textBuyerBirthDate.Size = new System.Drawing.Size(100, 20);
			this.textBuyerBirthDate.TabIndex = 5;
			// 
			// textCoBuyerFirstName
			// 
			this.textCoBuyerFirstName.Location = new System.Drawing.Point(172, 64);
			this.textCoBuyerFirstName.Name = "textCoBuyerFirstName";
			this.textCoBuyerFirstName.Size = new System.Drawing.Size(120, 20);
			this.textCoBuyerFirstName.TabIndex = 6;
			// 
			// textCoBuyerMiddleName
			// 
			this.textCoBuyerMiddleName.Location = new System.Drawing.Point(296, 64);
			this.textCoBuyerMiddleName.Name = "textCoBuyerMiddleName";
			this.textCoBuyerMiddleName.Size = new System.Drawing.Size(60, 20);
			this.textCoBuyerMiddleName.TabIndex = 7;
			// 
			// textCoBuyerLastName
			// 
			this.textCoBuyerLastName.Location = new System.Drawing.Point(360, 64);
			this.textCoBuyerLastName.Name = "textCoBuyerLastName";
			this.textCoBuyerLastName.Size = new System.Drawing.Size(140, 20);
			this.textCoBuyerLastName.TabIndex = 8;
			// 
			// textCobuyerLicense
			// 
			this.textCobuyerLicense.Location = new System.Drawing.Point(108, 92);
			this.textCobuyerLicense.Name = "textCobuyerLicense";
			this.textCobuyerLicense.Size = new System.Drawing.Size(184, 20);
			this.textCobuyerLicense.TabIndex = 9;
			// 
			// textCobuyerBirthDate
			// 
			this.textCobuyerBirthDate.Location = new System.Drawing.Point(296, 92);
			this.textCobuyerBirthDate.Name = "textCobuyerBirthDate";
			this.textCobuyerBirthDate.Size = new System.Drawing.Size(100, 20);
			this.textCobuyerBirthDate.TabIndex = 10;
			// 
			// textMailingAddress
			// 
			this.textMailingAddress.Location = new System.Drawing.Point(108, 120);
			this.textMailingAddress.Name = "textMailingAddress";
			this.textMailingAddress.Size = new System.Drawing.Size(392, 20);
			this.textMailingAddress.TabIndex = 11;
			// 
			// textCity
			// 
			this.textCity.Location = new System.Drawing.Point(108, 148);
			this.textCity.Name = "textCity";
			this.textCity.Size = new System.Drawing.Size(184, 20);
			this.textCity.TabIndex = 12;
			// 
			// textZip
			// 
			this.textZip.Location = new System.Drawing.Point(360, 148);
			this.textZip.Name = "textZip";
			this.textZip.Size = new System.Drawing.Size(80, 20);
			this.textZip.TabIndex = 14;
			// 
			// comboTitle
			// 
			this.comboTitle.DisplayMember = "Description";
			this.comboTitle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboTitle.Location = new System.Drawing.Point(108, 8);
			this.comboTitle.Name = "comboTitle";
			this.comboTitle.Size = new System.Drawing.Size(60, 21);
			this.comboTitle.TabIndex = 0;
			// 
			// comboState
			// 
			this.comboState.DisplayMember = "Abbreviation";
			this.comboState.Location = new System.Drawing.Point(296, 148);
			this.comboState.Name = "comboState";
			this.comboState.Size = new System.Drawing.Size(60, 21);
			this.comboState.TabIndex = 13;
			// 
			// comboMake
			// 
			this.comboMake.DisplayMember = "Name";
			this.comboMake.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboMake.Location = new System.Drawing.Point(108, 176);
			this.comboMake.Name = "comboMake";
			this.comboMake.Size = new System.Drawing.Size(184, 21);
			this.comboMake.TabIndex = 15;
			// 
			// comboModel
			// 
			this.comboModel.DisplayMember = "FullName";
			this.comboModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboModel.Location = new System.Drawing.Point(296, 176);
			this.comboModel.Name = "comboModel";
			this.comboModel.Size = new System.Drawing.Size(204, 21);
			this.comboModel.TabIndex = 16;
			// 
			// comboSalesperson
			// 
			this.comboSalesperson.DisplayMember = "Name";
			this.comboSalesperson.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboSalesperson.Location = new System.Drawing.Point(108, 204);
			this.comboSalesperson.Name = "comboSalesperson";
			this.comboSalesperson.Size = new System.Drawing.Size(184, 21);
			this.comboSalesperson.TabIndex = 17;
			// 
			// comboDeskManager
			// 
			this.comboDeskManager.DisplayMember = "Name";
			this.comboDeskManager.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboDeskManager.Location = new System.Drawing.Point(108, 232);
			this.comboDeskManager.Name = "comboDeskManager";
			this.comboDeskManager.Size = new System.Drawing.Size(184, 21);
			this.comboDeskManager.TabIndex = 18;
			// 
			// comboLocation
			// 
			this.comboLocation.DisplayMember = "Name";
			this.comboLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboLocation.Location = new System.Drawing.Point(108, 260);
			this.comboLocation.Name = "comboLocation";
			this.comboLocation.Size = new System.Drawing.Size(184, 21);
			this.comboLocation.TabIndex = 19;
			// 
			// pictureBuyer
			// 
			this.pictureBuyer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBuyer.Location = new System.Drawing.Point(512, 8);
			this.pictureBuyer.Name = "pictureBuyer";
			this.pictureBuyer.Size = new System.Drawing.Size(200, 130);
			this.pictureBuyer.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			// 
			// pictureCoBuyer
			// 
			this.pictureCoBuyer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureCoBuyer.Location = new System.Drawing.Point(512, 146);
			this.pictureCoBuyer.Name = "pictureCoBuyer";
			this.pictureCoBuyer.Size = new System.Drawing.Size(200, 130);
			this.pictureCoBuyer.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			// 
			// buttonSave
			// 
			this.buttonSave.Location = new System.Drawing.Point(425, 292);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(75, 23);
			this.buttonSave.TabIndex = 20;
			this.buttonSave.Text = "&Save";
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// CustomerEntry
			// 
			this.ClientSize = new System.Drawing.Size(720, 324);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.textBuyerFirstName);
			this.Controls.Add(this.textBuyerMiddleName);
			this.Controls.Add(this.textBuyerLastName);
			this.Controls.Add(this.textBuyerLicense);
			this.Controls.Add(this.textBuyerBirthDate);
			this.Controls.Add(this.textCoBuyerFirstName);
			this.Controls.Add(this.textCoBuyerMiddleName);
			this.Controls.Add(this.textCoBuyerLastName);
			this.Controls.Add(this.textCobuyerLicense);
			this.Controls.Add(this.textCobuyerBirthDate);
			this.Controls.Add(this.textMailingAddress);
			this.Controls.Add(this.textCity);
			this.Controls.Add(this.textZip);
			this.Controls.Add(this.comboTitle);
			this.Controls.Add(this.comboState);
			this.Controls.Add(this.comboMake);
			this.Controls.Add(this.comboModel);
			this.Controls.Add(this.comboSalesperson);
			this.Controls.Add(this.comboDeskManager);
			this.Controls.Add(this.comboLocation);
			this.Controls.Add(this.pictureBuyer);
			this.Controls.Add(this.pictureCoBuyer);
			this.Controls.Add(this.buttonSave);
			this.Name = "CustomerEntry";
			this.Text = "Customer Entry";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// The argument order must match UploadLicenses position by position, because most of its
		/// parameters are strings. Any list left without a choice sends 0; for example, with no
		/// salesperson picked, salespersonId is 0.
		/// </summary>
		private void buttonSave_Click(object sender, System.EventArgs e)
		{
			Title title = comboTitle.SelectedItem as Title;
			VehicleMake make = comboMake.SelectedItem as VehicleMake;
			VehicleModel model = comboModel.SelectedItem as VehicleModel;
			SalesPerson salesperson = comboSalesperson.SelectedItem as SalesPerson;
			SalesPerson deskmanager = comboDeskManager.SelectedItem as SalesPerson;
			Location location = comboLocation.SelectedItem as Location;
			service.UploadLicenses( dealerId, BuyerFirstName, BuyerMiddleName, BuyerLastName, BuyerLicense, BuyerBirthDate,
				CoBuyerFirstName, CoBuyerMiddleName, CoBuyerLastName, CobuyerLicense, CobuyerBirthDate, MailingAddress, City, State, Zip,
				title == null ? 0 : title.TitleId, make == null ? 0 : make.MakeId, model == null ? 0 : model.ModelId,
				salesperson == null ? 0 : salesperson.EmployeeId, deskmanager == null ? 0 : deskmanager.EmployeeId, location == null ? 0 : location.Id,
				buyerImage, coBuyerImage );
			// Reached only after the upload returns; if the call throws, the form stays open with
			// its entries intact.
			this.Close();
		}
	}
}
