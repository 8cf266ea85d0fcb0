namespace GalmeLix {
	/// <summary>
	/// WARNING  --  any changes to constants/values here need to 
	/// be changed in the database as well !!!  Not doing so will
	/// break the options page pretty significantly...  These in turn
	/// correspond to the UserProfileType enum...
	/// </summary>
	public enum OptionDefinitions {
		/// <summary>
		/// Values are stored ids and have gaps, so do not renumber or add new members without
		/// matching ids.
		/// </summary>
		DealerForms = 1,
		EmailNotify = 6,
		Outlook = 7,
		InternetLeadDefaultEmployee = 8,
		InternetLeadDefaultLocation = 9,
		ThirdPartyACT = 10,
		IPRestrictions = 11,
		IPRangesValid = 12,
		IPRestrictBypass = 14,
		Enterprise = 15,
		ThirdPartyNoPurchase = 16,
		ACTAddManager = 17, 
		ACTAddSalespeople = 18,
		ACTDealSold = 19,
		PDFDocGenEmail = 20,
		CTDisableFollowup = 21,
		aaXchange = 22,
		aaXchangeDealerCode = 24,
		ProDeskCRM = 25,
		DocGen_NoBanners = 26,
		DocGen_Type = 27,
		EmpDealDesk = 28,
		AutoResponder = 29, 
		AutoResponderTest = 30, 
		AutoResponderTimes = 31, 
		EmailEditGlobalEmail = 33,
		EmailRREmpDisabled = 35,
		SrvIntMinYear = 36,
		ThirdPartyEpen = 37,
		ThirdPartyGAMS = 38,
		LimitLocationAccess = 39,
		EmpRecordPurchase = 40,
		EmpLostDeal = 41,
		EmpUnqualified = 42,
		QuickRptEmpDisabled = 43,
		PPExecute = 44,
		PPOrder = 45,
		PhantomDaysAfter = 46,  // days before converting phantom to actual
		PhantomReportWeeks = 47, // number of weeks to use on phantom report, default is 2
		ThirdPartyProCal = 48,
		ProCalDealer = 49,
		ProCalLogin = 50,
		ThirdPartyNoCust = 51,	// don't create customer...
		RedirectEmailAddress = 52,	// redirect emails to this address
		DealerTrackID = 53,	// DealerTrack ID
		ThirdPartyMarketScan = 54,
		CreditAppView = 55,
		CreditAppEdit = 56,
		AssignProvider = 57, // assign to the sales userid provided by autoweb leads..
		EmpProMaint = 58,	// allow salespeople to edit the employee profiles...
		PPAdvanced = 59,	// show/hide power prospector feature...
		Skoots = 60,
		/// <summary>
		/// The stored value is a mode number: 0 off, 1 full, 2 self.
		/// </summary>
		ToNCOA = 61,	// type of NCOA monthly UpdateXpress service to use: 0 - off, 1 - full, 2 - self
		/// <summary>
		/// The stored value is 0 for off and 1 for on.
		/// </summary>
		ToEmailAppend = 62,	// type of emailappend monthly service, 0 - off, 1 - on
		vAuto = 63,
		vAutoDealerCode = 64
	}
}
