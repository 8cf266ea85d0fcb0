/*
 * Holds the dealer id, lead type and lead detail of one call lead, fixed by the constructor and
 * read-only afterwards, plus a CustomerInfo that starts empty and is filled through its own
 * setters.
 */
namespace GalmeLix.CallParsers
{
	public class CallLeadInfo
	{
		private string _dealerId;
		private string _leadType;
		private string _leadDetail;
		
		public string DealerId
		{
			get {return _dealerId;}
		}
		public string LeadType
		{
			get {return _leadType;}
		}
		public string LeadDetail 
		{
			get {return _leadDetail;}
		}
		
		private CustomerInfo _customer = new CustomerInfo();
		public CustomerInfo Customer 
		{
			get{return _customer;}
		}

		public CallLeadInfo(string DealerId, string LeadType, string LeadDetail)
		{
			_dealerId = DealerId;
			_leadType = LeadType;
			_leadDetail = LeadDetail;
		}
		

	}
}
