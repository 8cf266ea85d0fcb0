/*
 * Checks ParseADF on three ADF layouts and on two edge cases. The layouts are a generic one with
 * user and call details under comments, one keyed by vendor, and one with a top-level call
 * element. The edge cases are CDATA content and a call with no duration. Each test parses text
 * into a CallLeadInfo and reads the fields of its Customer.
 */
using GalmeLix.CallParsers;
using GalmeLix.CallParsers.Feeds;
using Xunit;

namespace GalmeLix.Tests
{
	public class ParseADFTests
	{
		/// <summary>
		/// Later tests reuse this message and change one part with Replace. The escaped ampersand
		/// in profileURL must come back as a single ampersand.
		/// </summary>
		public const string GenericCall = @"<?xml version=""1.0""?>
<adf><prospect><requestdate>2026-01-02T10:00:00</requestdate>
<customer><contact><name part=""first"">Jane</name><name part=""last"">Doe</name><phone type=""voice"">(555) 123-4567</phone>
<address><street line=""1"">1 Main St</street><street line=""2"">Suite 4</street><city>Norfolk</city><regioncode>VA</regioncode><postalcode>23456</postalcode></address></contact>
<comments><user><serviceAccountNumber>ACC1</serviceAccountNumber><serviceAccountName>Best Motors</serviceAccountName><userIdentification>u7</userIdentification>
<userName part=""first"">Sam</userName><userName part=""last"">Seller</userName></user>
<call><eventname>Radio</eventname><duration>65</duration><servicePhoneNumber>8005551234</servicePhoneNumber><redirectNumber>757-555-0100</redirectNumber>
<serviceLabel>Main</serviceLabel><profileURL>http://calls.example/p?a=1&amp;b=2</profileURL></call></comments></customer>
<provider><name>Generic Calls</name></provider></prospect></adf>";

		[Fact]
		public void ParsesGenericCall()
		{
			CallLeadInfo call = new ParseADF().Parse(GenericCall);
			CustomerInfo c = call.Customer;

			Assert.Equal("ADF", call.LeadType);
			Assert.Equal(new[] { "ACC1", "Best Motors", "u7", "Sam", "Seller" }, new[] { c.DealerAccount, c.dealerName, c.UserID, c.SalespersonFirstName, c.SalespersonLastName });
			// The full name is the first and last name joined by a space; the phone keeps only its
			// ten digits.
			Assert.Equal(new[] { "Jane", "Doe", "Jane Doe", "5551234567" }, new[] { c.buyerFirstName, c.buyerLastName, c.buyerFullName, c.buyerPhone });
			// The two street lines are joined with a single space.
			Assert.Equal(new[] { "1 Main St Suite 4", "Norfolk", "VA", "23456" }, new[] { c.buyerMailingAddress, c.buyerCity, c.buyerState, c.buyerZip });
			Assert.Equal("http://calls.example/p?a=1&b=2", c.callURL);
			// The provider name runs straight into "Call Event:", and the parts are separated by
			// <BR>. The toll-free number is reformatted with dashes, while the redirect number is
			// kept as written.
			Assert.Equal("Generic CallsCall Event: Radio<BR>Call Label: Main<BR>Toll Free# 800-555-1234<BR>Redirect # 757-555-0100<BR>Call Duration: 65<BR>Salesperson: Sam Seller u7", c.Comments);
			// parseStatus stays null when a duration is present.
			Assert.Null(c.parseStatus);
		}

		[Fact]
		public void ParsesWhoCall()
		{
			CustomerInfo c = new ParseADF().Parse(@"<adf><prospect><requestdate>2026-01-02T10:00:00-08:00</requestdate>
<vendor><id sequence=""1"">W55</id><vendorname>Who Motors</vendorname><contact><name>Pat Rep</name></contact></vendor>
<customer><contact><name part=""last"">Caller</name><phone type=""cell"">1-555-123-4567</phone></contact>
<comments><call><duration>30</duration><recordingUrl>http://rec.example/1</recordingUrl><tollFreeNumber>8005550000</tollFreeNumber><redirect>7575550101</redirect></call></comments></customer>
<provider><name>WhosCalling</name><service>TV Spot</service></provider></prospect></adf>").Customer;

			// The vendor id gives the account and vendorname gives the dealer name. The vendor
			// contact's single name fills both salesperson name fields, and the provider service
			// becomes the call event.
			Assert.Equal(new[] { "W55", "Who Motors", "Pat Rep", "Pat Rep", "TV Spot" }, new[] { c.DealerAccount, c.dealerName, c.SalespersonFirstName, c.SalespersonLastName, c.callEvent });
			// callBeginTime drops the time-zone offset from the request date.
			Assert.Equal(new[] { "2026-01-02T10:00:00", "30", "http://rec.example/1", "8005550000", "7575550101" }, new[] { c.callBeginTime, c.callDuration, c.callURL, c.callNumber, c.callForwardNumber });
			// eleven digits are no phone number, and the "Caller" placeholder takes the raw phone text
			Assert.Null(c.buyerPhone);
			Assert.Equal("1-555-123-4567", c.buyerLastName);
		}

		[Fact]
		public void ParsesTracCall()
		{
			CustomerInfo c = new ParseADF().Parse(@"<adf><prospect><requestdate>2026-01-03T09:00:00</requestdate>
<vendor><vendorname>Trac Motors</vendorname></vendor>
<call><campaign><description>Newspaper</description></campaign><duration>12</duration><url type=""audio"">http://trac.example/a</url>
<phone type=""inbound"">8005559999</phone><phone type=""dialed"">7575550102</phone></call>
<customer><contact><name part=""first"">Al</name><name part=""last"">Buyer</name><phone type=""voice"">555.222.3333</phone></contact></customer>
<provider><name>CallTrac</name></provider></prospect></adf>").Customer;

			// With no vendor id, the vendor name fills both the account and the dealer name, and
			// the campaign description fills both the event and the label.
			Assert.Equal(new[] { "Trac Motors", "Trac Motors", "Newspaper", "Newspaper" }, new[] { c.DealerAccount, c.dealerName, c.callEvent, c.callServiceLabel });
			// The inbound phone becomes callNumber and the dialed phone becomes callForwardNumber;
			// the dotted voice phone is reduced to ten digits.
			Assert.Equal(new[] { "12", "http://trac.example/a", "8005559999", "7575550102", "5552223333" }, new[] { c.callDuration, c.callURL, c.callNumber, c.callForwardNumber, c.buyerPhone });
		}

		[Fact]
		public void PaddedCDataIsStrippedBeforeTheCallerRule()
		{
			// The CDATA content is padded with spaces; once trimmed it is "Caller", so the last
			// name is still replaced with the raw phone text.
			string padded = GenericCall.Replace(">Doe<", ">      <![CDATA[ Caller      ]]> <");
			Assert.Equal("(555) 123-4567", new ParseADF().Parse(padded).Customer.buyerLastName);
		}

		[Fact]
		public void CDataUrlKeepsItsBareAmpersand()
		{
			// A bare ampersand is allowed inside CDATA and comes back unchanged.
			string bare = GenericCall.Replace("http://calls.example/p?a=1&amp;b=2", "<![CDATA[http://calls.example/p?a=1&b=2]]>");
			Assert.Equal("http://calls.example/p?a=1&b=2", new ParseADF().Parse(bare).Customer.callURL);
		}

		[Fact]
		public void CallWithoutDurationIsInitialCall()
		{
			string noDuration = GenericCall.Replace("<duration>65</duration>", "");
			// Without a duration, the call is marked "InitialCall".
			Assert.Equal("InitialCall", new ParseADF().Parse(noDuration).Customer.parseStatus);
		}
	}
}
