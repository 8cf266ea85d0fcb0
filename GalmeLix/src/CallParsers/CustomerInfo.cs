/*
 * A mutable record of one parsed call: identifiers, dealership and staff assignment, buyer contact
 * details and call metadata. Each is a plain get/set property with no checks. Property names mix
 * upper- and lower-case initials, so callers must match them exactly.
 */
namespace GalmeLix.CallParsers
{
	public class CustomerInfo	
	{
#region Variable Declarations
		//Identifier Information
		private int _customerId = -1;

		//Dealership Information
		private string _parseStatus;
		/// <summary>
		/// Unlike the buyer and call fields below, these dealership strings (and the parse status
		/// above) start as null rather than empty, so readers must check for null.
		/// </summary>
		private string _provider;
		private string _dealerAccount;
		private string _dealerName;
		private string _dealerId;
		private string _UserID;
		private string _salespersonFirstName;
		private string _salespersonLastName;
		/// <summary>
		/// Staff and location ids use -1 for unset. Each has a separate default counterpart below,
		/// and nothing in this class copies a default into the working id.
		/// </summary>
		private int _salespersonId = -1;
		private int _deskmanagerId = -1;
		private int _locationId = -1;
		private int _defaultSalespersonId = -1;
		private int _defaultDeskmanagerId = -1;
		private int _defaultLocationId = -1;

		//Customer Information
		private string _buyerFirstName = "";
		/// <summary>
		/// Buyer fields start as empty strings. The full name is stored on its own, so it is never
		/// built from the first, middle and last parts here, and setting it does not split it into
		/// them.
		/// </summary>
		private string _buyerLastName = "";
		private string _buyerFullName = "";
		private string _buyerMiddleInitial = "";
		private string _buyerPhone = "";
		private string _buyerMailingAddress = "";
		private string _buyerCity = "";
		private string _buyerState = "";
		private string _buyerZip = "";
		
		//Call Information
		private string _callBeginTime = "";
		/// <summary>
		/// Times and duration are kept as raw text with no parsing, so callers must convert them
		/// before doing any arithmetic.
		/// </summary>
		private string _callEndTime = "";
		private string _callDuration = "";
		private string _callURL = "";
		private string _callEvent = "";
		private string _callServiceLabel = "";
		private string _callNumber = "";
		private string _callForwardNumber = "";
		private string _comments = "";

#endregion

#region Property Declarations
		public int CustomerId
		{
			get{return _customerId;}
			set{_customerId = value;}
		}
		//Dealership Information
		public string parseStatus
		{
			get{return _parseStatus;}
			set{_parseStatus = value;}
		}
		public string provider
		{
			get{return _provider;}
			set{_provider = value;}
		}
		public string DealerAccount
		{
			get{return _dealerAccount;}
			set{_dealerAccount = value;}
		}
		public string dealerName
		{
			get{return _dealerName;}
			set{_dealerName = value;}
		}
		public string dealerId
		{
			get{return _dealerId;}
			set{_dealerId = value;}
		}
		public string UserID
		{
			get{return _UserID;}
			set{_UserID = value;}
		}
		public string SalespersonFirstName
		{
			get{return _salespersonFirstName;}
			set{_salespersonFirstName = value;}
		}
		public string SalespersonLastName
		{
			get{return _salespersonLastName;}
			set{_salespersonLastName = value;}
		}
		public int salespersonId
		{
			get{return _salespersonId;}
			set{_salespersonId = value;}
		}
		public int deskManagerId
		{
			get{return _deskmanagerId;}
			set{_deskmanagerId = value;}
		}
		public int locationId
		{
			get{return _locationId;}
			set{_locationId = value;}
		}
		public int defaultSalespersonId
		{
			get{return _defaultSalespersonId;}
			set{_defaultSalespersonId = value;}
		}
		public int defaultDeskManagerId
		{
			get{return _defaultDeskmanagerId;}
			set{_defaultDeskmanagerId = value;}
		}
		public int defaultLocationId
		{
			get{return _defaultLocationId;}
			set{_defaultLocationId = value;}
		}

		//Customer Information

		public string buyerFirstName
		{
			get{return _buyerFirstName;}
			// Setters accept null, which replaces the empty-string default, so a string is only
			// guaranteed non-null if it was never set.
			set{_buyerFirstName = value;}
		}
		public string buyerLastName
		{
			get{return _buyerLastName;}
			set{_buyerLastName = value;}
		}
		public string buyerFullName
		{
			get{return _buyerFullName;}
			set{_buyerFullName = value;}
		}
		public string buyerMiddleInitial
		{
			get{return _buyerMiddleInitial;}
			set{_buyerMiddleInitial = value;}
		}
		public string buyerPhone
		{
			get{return _buyerPhone;}
			set{_buyerPhone = value;}
		}
		public string buyerMailingAddress
		{
			get{return _buyerMailingAddress;}
			set{_buyerMailingAddress = value;}
		}
		public string buyerCity
		{
			get{return _buyerCity;}
			set{_buyerCity = value;}
		}
		public string buyerState
		{
			get{return _buyerState;}
			set{_buyerState = value;}
		}
		public string buyerZip
		{
			get{return _buyerZip;}
			set{_buyerZip = value;}
		}

		//Call Information

		public string callBeginTime
		{
			get{return _callBeginTime;}
			set{_callBeginTime = value;}
		}
		public string callEndTime
		{
			get{return _callEndTime;}
			set{_callEndTime = value;}
		}
		public string callDuration
		{
			get{return _callDuration;}
			set{_callDuration = value;}
		}
		public string callURL
		{
			get{return _callURL;}
			set{_callURL = value;}
		}
		public string callEvent
		{
			get{return _callEvent;}
			set{_callEvent = value;}
		}
		public string callServiceLabel
		{
			get{return _callServiceLabel;}
			set{_callServiceLabel = value;}
		}
		public string callNumber
		{
			get{return _callNumber;}
			set{_callNumber = value;}
		}
		public string callForwardNumber
		{
			get{return _callForwardNumber;}
			set{_callForwardNumber = value;}
		}
		public string Comments
		{
			get{return _comments;}
			set{_comments = value;}
		}

	
#endregion
	}

}
