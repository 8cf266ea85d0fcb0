/*
 * Turns one ADF call-notification message into a CallLeadInfo. The raw text is first scrubbed with
 * string replacements so that XmlDocument can load it, and then each field of the attached
 * CustomerInfo is read by XPath. Providers whose name contains "who" or "trac" keep fields in
 * other places, so each field reads the default path first and is then overwritten from the
 * provider-specific path. Where both flags hold, the trac path runs last and wins. GetValueFromXml
 * turns missing nodes into empty strings, the phone helpers keep only ten-digit numbers, and a
 * summary separated by <BR> is built into Comments at the end.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace GalmeLix.CallParsers.Feeds
{
	/// <summary>
	/// Summary description for ParseADF.
	/// </summary>
	public class ParseADF : IParser
	{
		public ParseADF ()
		{
		}
		#region iparser members
		/// <summary>
		/// Missing elements never throw here; they just yield empty strings. Text that is still
		/// malformed after the cleanup makes LoadXml throw XmlException, which propagates to the
		/// caller.
		/// </summary>
		public CallLeadInfo Parse(string calldata)
		{
			
			//the CDATA can have tabs, newlines, and extra spaces in it which makes the calldata hard to take apart
			//So, I cleaned up the calldata, so the query can work as expected.

			bool mDebug = false;
			// The indented CDATA markers are removed before the bare ones. If the bare replacement
			// ran first, the leading spaces or tabs of those lines would stay behind in the text.
			calldata = calldata.Replace("                                <![CDATA[ ", "");
			calldata = calldata.Replace("      <![CDATA[ ", "");
			calldata = calldata.Replace("\t\t\t\t<![CDATA[", "");
			calldata = calldata.Replace("<![CDATA[", "");
			calldata = calldata.Replace("                                ]]> ", "");
			calldata = calldata.Replace("      ]]> ", "");
			calldata = calldata.Replace("\t\t\t\t]]>", "");
			// A closing marker right after a tag's '>' is collapsed to that '>', and any remaining
			// ']]>' is then deleted. Once the markers are gone, their content is parsed as
			// ordinary text, which is why stray ampersands are escaped next.
			calldata = calldata.Replace(">]]>",">");
			calldata = calldata.Replace("]]>","");
			// Ampersands that start no entity, and "&amp;", are turned into ";amp;" so LoadXml does not
			// fail on a bare "&"; the call URL is turned back into "&" further down.
			calldata = Regex.Replace(calldata, "&(?!#?\\w+;)", ";amp;");
			calldata = calldata.Replace("&amp;",";amp;");
			// Drops the apostrophe from every "o's" anywhere in the message, so for example "Bo's"
			// becomes "Bos" in names and comments alike.
			calldata = calldata.Replace("o's","os");
			// Strips the "-8:00" and "-08:00" offset text wherever it appears, so timestamps such
			// as the request date are stored without a zone offset.
			calldata = calldata.Replace("-8:00","");
			calldata = calldata.Replace("-08:00","");
			// Only this exact DOCTYPE line is removed; any other DOCTYPE text is left in place for
			// LoadXml to process.
			calldata = calldata.Replace("<!DOCTYPE adf SYSTEM \"http://whoscalling.com/dtd/adfdtd.dtd\">","");
			calldata = calldata.Replace(" encoding=\"Windows-1252\"","");
			CallLeadInfo call = new CallLeadInfo("VOT","ADF", calldata);
			
			//just to make sure we don't loose the reference, create a local CustomerInfo object
			CustomerInfo cust = call.Customer;

			//process the xml
			if ( mDebug ) Console.WriteLine("detail: " + calldata);
			XmlDocument doc = new  XmlDocument();
			// With no resolver, LoadXml does not fetch any external DTD or entity that the message
			// references.
			doc.XmlResolver = null;
			doc.LoadXml(calldata);

			// The provider is read first because the two switches below depend on it; a missing
			// name gives "", and both switches then stay false.
			cust.provider = GetValueFromXml(doc,"/adf/prospect/provider/name");
			bool SwitchForWho = false;
			// The match is a case-insensitive substring test, so for example "CallTrac" sets
			// SwitchForTrac, and a name containing both words sets both flags.
			if ( cust.provider.ToLower().IndexOf("who") > -1 ) SwitchForWho = true;
			bool SwitchForTrac = false;
			if ( cust.provider.ToLower().IndexOf("trac") > -1 ) SwitchForTrac = true;
			if ( mDebug ) Console.WriteLine("Provider:" + cust.provider);
			
			
			
			cust.DealerAccount = GetValueFromXml(doc, "/adf/prospect/customer/comments/user/serviceAccountNumber");
			// Who messages keep the account in the vendor id whose sequence attribute is 1. Trac
			// takes the first vendor id and falls back to the vendor name if that id is empty.
			if (SwitchForWho) cust.DealerAccount = GetValueFromXml(doc, "/adf/prospect/vendor/id[@sequence=\"1\"]");
			if (SwitchForTrac) cust.DealerAccount =  GetValueFromXml(doc, "/adf/prospect/vendor/id");
			if (SwitchForTrac && cust.DealerAccount == "" ) cust.DealerAccount =  GetValueFromXml(doc, "/adf/prospect/vendor/vendorname");
			if ( mDebug ) Console.WriteLine("Dealer Account:" + cust.DealerAccount);
			//get the dealername for when we cannot find the dealer account in the table
			cust.dealerName = GetValueFromXml(doc,"/adf/prospect/customer/comments/user/serviceAccountName");
			if (SwitchForWho || SwitchForTrac ) cust.dealerName = GetValueFromXml(doc,"/adf/prospect/vendor/vendorname");
			if ( mDebug ) Console.WriteLine("Dealer Name:" + cust.dealerName);
			//get the salesperson login
			cust.UserID = GetValueFromXml(doc, "/adf/prospect/customer/comments/user/userIdentification");
			if ( mDebug ) Console.WriteLine("User id:" + cust.UserID);
			//get the salesperson name
			cust.SalespersonFirstName =  GetValueFromXml(doc,"/adf/prospect/customer/comments/user/userName[@part=\"first\"]");
			// For Who providers, the single contact name fills both the first and the last
			// salesperson name.
			if (SwitchForWho) cust.SalespersonFirstName = GetValueFromXml(doc,"/adf/prospect/vendor/contact/name");
			if ( mDebug ) Console.WriteLine("Sales First Name:" + cust.SalespersonFirstName);
			cust.SalespersonLastName =  GetValueFromXml(doc,"/adf/prospect/customer/comments/user/userName[@part=\"last\"]");
			if (SwitchForWho) cust.SalespersonLastName = GetValueFromXml(doc,"/adf/prospect/vendor/contact/name");
			if ( mDebug ) Console.WriteLine("Sales Last Name:" + cust.SalespersonLastName);
			//get the event name
			cust.callEvent = GetValueFromXml(doc, "/adf/prospect/customer/comments/call/eventname");
			if (SwitchForWho) cust.callEvent = GetValueFromXml(doc, "/adf/prospect/provider/service");
			if (SwitchForTrac) cust.callEvent = GetValueFromXml(doc, "/adf/prospect/call/campaign/description");
			if ( mDebug ) Console.WriteLine("Call Event:" + cust.callEvent);
			//call begin time
			cust.callBeginTime = GetValueFromXml(doc, "/adf/prospect/customer/comments/call/callBeginTime");
			// These providers carry a single request date, so begin time and end time get the same
			// value.
			if (SwitchForWho || SwitchForTrac) cust.callBeginTime = GetValueFromXml(doc, "/adf/prospect/requestdate");
			if ( mDebug ) Console.WriteLine("Call Begin:" + cust.callBeginTime);
			cust.callEndTime = GetValueFromXml(doc, "/adf/prospect/customer/comments/call/callEndTime");
			if (SwitchForWho || SwitchForTrac) cust.callEndTime = GetValueFromXml(doc, "/adf/prospect/requestdate");
			if ( mDebug ) Console.WriteLine("Call End:" + cust.callEndTime);
			cust.callDuration = GetValueFromXml(doc, "/adf/prospect/customer/comments/call/duration");
			if (SwitchForWho) cust.callDuration = GetValueFromXml(doc, "/adf/prospect/customer/comments/call/duration");
			if (SwitchForTrac) cust.callDuration = GetValueFromXml(doc, "/adf/prospect/call/duration");
			// GetValueFromXml returns "" rather than null for a missing node.
			if (cust.callDuration == "") cust.parseStatus = "InitialCall";
			if ( mDebug ) Console.WriteLine("Call Duration:" + cust.callDuration);
			cust.callURL = GetValueFromXml(doc, "/adf/prospect/customer/comments/call/profileURL");
			if (SwitchForWho) cust.callURL = GetValueFromXml(doc, "/adf/prospect/customer/comments/call/recordingUrl");
			if (SwitchForTrac) cust.callURL = GetValueFromXml(doc, "/adf/prospect/call/url[@type=\"audio\"]");
			// Only the URL is turned back; every other field keeps the ";amp;" text in place of an
			// ampersand.
			cust.callURL = cust.callURL.Replace(";amp;","&");
			if ( mDebug ) Console.WriteLine("Call Url:" + cust.callURL);
			cust.callNumber = GetValueFromXml(doc, "/adf/prospect/customer/comments/call/servicePhoneNumber");	
			if (SwitchForWho)	cust.callNumber = GetValueFromXml(doc, "/adf/prospect/customer/comments/call/tollFreeNumber");				
			if (SwitchForTrac) cust.callNumber = GetValueFromXml(doc, "/adf/prospect/call/phone[@type=\"inbound\"]");
			if ( mDebug ) Console.WriteLine("Call Number:" + cust.callNumber);			
			cust.callForwardNumber = GetValueFromXml(doc, "/adf/prospect/customer/comments/call/redirectNumber");
			if (SwitchForWho) cust.callForwardNumber = GetValueFromXml(doc, "/adf/prospect/customer/comments/call/redirect");
			if (SwitchForTrac) cust.callForwardNumber = GetValueFromXml(doc, "/adf/prospect/call/phone[@type=\"dialed\"]");
			if ( mDebug ) Console.WriteLine("Call Forward Number:" + cust.callForwardNumber);
			cust.callServiceLabel = GetValueFromXml(doc, "/adf/prospect/customer/comments/call/serviceLabel");			
			if (SwitchForTrac) cust.callServiceLabel = GetValueFromXml(doc, "/adf/prospect/call/campaign/description");
			if ( mDebug ) Console.WriteLine("Call ServiceLabel:" + cust.callServiceLabel);			
			cust.buyerFirstName = GetValueFromXml(doc, "/adf/prospect/customer/contact/name[@part=\"first\"]");
			if ( mDebug ) Console.WriteLine("First Name:" + cust.buyerFirstName);
			cust.buyerLastName = GetValueFromXml(doc, "/adf/prospect/customer/contact/name[@part=\"last\"]");
			if ( mDebug ) Console.WriteLine("Last Name:" + cust.buyerLastName);
			// The full name is built even when parts are missing; with both names empty it is a
			// single space.
			cust.buyerFullName = String.Format("{0} {1}",cust.buyerFirstName,cust.buyerLastName);
			// The voice number is preferred; the cell number is read only when no voice number is
			// present.
			string PhoneValue = GetValueFromXml(doc,"/adf/prospect/customer/contact/phone[@type=\"voice\"]");
			if (PhoneValue == "" ) PhoneValue =  GetValueFromXml(doc, "/adf/prospect/customer/contact/phone[@type=\"cell\"]");
			// Holds the ten digits or null. For example "(555) 123-4567" gives "5551234567", while
			// a number written with a leading 1 has eleven digits and gives null.
			cust.buyerPhone = getPhoneNumberFromValue(PhoneValue);
			if ( mDebug ) Console.WriteLine("Voice Phone:" + cust.buyerPhone);
			// A placeholder or missing last name is replaced by the raw phone text as read from
			// the XML, not by the digit-only value.
			if (cust.buyerLastName == "Caller" || cust.buyerLastName == "")  cust.buyerLastName = PhoneValue;
			if ( mDebug ) Console.WriteLine("Call Name:" + cust.buyerLastName);
			//the Address has been split up for some purpose, we need to merge it back together.
			//line 1, line 2, apartment is the formula
			string Address1 = GetValueFromXml(doc,"/adf/prospect/customer/contact/address/street[@line=\"1\"]");
			string Address2 = GetValueFromXml(doc,"/adf/prospect/customer/contact/address/street[@line=\"2\"]");
			string Apartment = GetValueFromXml(doc,"/adf/prospect/customer/contact/address/apartment");
			//merge them together
			cust.buyerMailingAddress = Address1;
			// Parts are joined with single spaces and empty parts are skipped, so "12 Main St", ""
			// and "Apt 4" give "12 Main St Apt 4".
			if (Address2 != "" ) cust.buyerMailingAddress = cust.buyerMailingAddress + " " + Address2;
			if (Apartment != "" ) cust.buyerMailingAddress = cust.buyerMailingAddress + " " + Apartment;
			if ( mDebug ) Console.WriteLine("Address: " + cust.buyerMailingAddress );
			cust.buyerCity = GetValueFromXml(doc,"/adf/prospect/customer/contact/address/city");
			if ( mDebug ) Console.WriteLine("City: " + cust.buyerCity );
			cust.buyerState = GetValueFromXml(doc,"/adf/prospect/customer/contact/address/regioncode");
			if ( mDebug ) Console.WriteLine("State: " + cust.buyerState );
			cust.buyerZip = GetValueFromXml(doc,"/adf/prospect/customer/contact/address/postalcode");
			if ( mDebug ) Console.WriteLine("ZIP: " + cust.buyerZip );
			//create the comments
			cust.Comments = String.Format("{0}",cust.provider);
			// The provider name opens Comments with no separator, so the event text follows it
			// directly; every later part starts with <BR>.
			if (cust.callEvent != null && cust.callEvent.Trim() != "") cust.Comments = cust.Comments + "Call Event: " + cust.callEvent;									
			// callServiceLabel comes from GetValueFromXml and so is never null, which means the
			// label line is added even when the label is empty.
			if (cust.callServiceLabel != null) cust.Comments = cust.Comments + "<BR>Call Label: " + cust.callServiceLabel;								
			// formatPhoneNumber returns "" unless the number has exactly ten digits. For example
			// "555.123.4567" prints as "555-123-4567", while a seven-digit number prints nothing
			// after the label.
			if (cust.callNumber != null && cust.callNumber != "") cust.Comments =  cust.Comments + "<BR>Toll Free# " + formatPhoneNumber(cust.callNumber);			
			if (cust.callForwardNumber != null && cust.callForwardNumber != "")  cust.Comments = cust.Comments + "<BR>Redirect # " + formatPhoneNumber(cust.callForwardNumber);						
			if (cust.callDuration != "" ) cust.Comments += String.Format("<BR>Call Duration: {0}",cust.callDuration);
			// The salesperson line appears only for a non-blank login and shows the first name,
			// the last name, then the login.
			if (cust.UserID != null && cust.UserID.Trim() != "" ) cust.Comments += String.Format("<BR>Salesperson: {0} {1} {2}", cust.SalespersonFirstName,  cust.SalespersonLastName,cust.UserID);			
			if ( mDebug ) Console.WriteLine("Comments:" + cust.Comments);

			
			return call;
		}
		#endregion
		/// <summary>
		/// Keeps only the digit characters of value and returns them only when exactly ten remain;
		/// any other count gives null. value must not be null.
		/// </summary>
		private string getPhoneNumberFromValue(string value)
		{
			
			//remove all but ints
			StringBuilder builder = new StringBuilder();
			for(int i = 0; i < value.Length; i++)
			{
				if (char.IsDigit(value[i])) builder.Append(value[i]);
			}
			if (builder.Length != 10) return null;
			return builder.ToString();
		}
		private string formatPhoneNumber(string value)
		{
			// The input is normalised first, so any value whose digit count is not ten returns ""
			// here.
			value = getPhoneNumberFromValue(value);
			
			string rtn = "";
			if (value == null) return rtn;

			if (value.Length == 7) rtn = value.Substring(0,3) + "-" + value.Substring(3,4);
			// Splits the ten digits into 3-3-4 groups, so "5551234567" becomes "555-123-4567".
			if (value.Length == 10) rtn = value.Substring(0,3) + "-" + value.Substring(3,3) + "-" + value.Substring(6,4);
			return rtn;
			
		}
		//to remove redundant code convenient method of accessing values from the xml
		private string GetValueFromXml(XmlDocument doc, string xPathQuery)
		{
			// Returns the InnerText of the first matching node, which joins the text of all its
			// descendants. A query that matches nothing returns "" instead of null, which is what
			// lets the checks in Parse compare against "".
			XmlNode node;
			GetValueFromXml(doc, xPathQuery, out node);
			if (node == null) return "";
			return node.InnerText;
		}

		//get the node from xml
		private void GetValueFromXml(XmlDocument doc, string xPathQuery, out XmlNode node)
		{
			// SelectSingleNode returns the first match in document order, or null when nothing
			// matches; every path used here starts from the root adf element.
			node = doc.SelectSingleNode(xPathQuery);
		}
               		
		
	}
}
