using System;
using GalmeLix.CallParsers.Feeds;
using System.Data;
using System.Data.SqlClient;

namespace GalmeLix.CallParsers
{
	/// <summary>
	/// Summary description for MainCallParser.
	/// </summary>
	public class MainCallParser
	{

		private MainCallParser()
		{
		}
		//The heart of the operation
		public static string ParseCall(string MessageBody, int transactionID, SqlConnection conn)
		{
			//local vars
			CallLeadInfo call = null;

			//record the transaction if it hasn't been recorded already
			if (transactionID == 0) transactionID = Database.RecordTransaction(MessageBody, conn);

			//switch paths based on the type of parer you need, ADF or non-ADF
			if (MessageBody.ToLower().IndexOf("adf>") != -1)
			{
				//it is an ADF call, create an ADF Parer and parse
				ParseADF parser = new ParseADF();
				call = parser.Parse(MessageBody);
			}
			else
			{
				//mark it as ignored and store the reason
				Database.IgnoreCall(transactionID, "Format Not ADF", conn);
				return "OK";
			}
	
			//Check the dealeraccount and the redirect number.
			//local vars used to store these out params.
			string DealerAccount = "";
			int LocationID = 0;
			int DeskmanagerID = 0;
			int SalespersonID = 0;
			//get the info from proc
			Database.Leads_GetDealerInfo(conn, call.Customer.DealerAccount, call.Customer.provider, call.Customer.dealerName, call.Customer.callNumber, call.Customer.callForwardNumber, out DealerAccount, out LocationID, out DeskmanagerID, out SalespersonID);

			//now we have local vars we can work with
			if (DealerAccount != "")
			{
				//store the returned dealerID in the object
				call.Customer.dealerId = DealerAccount;
				//store the dealer's default salesperson and deskmanager in the customer
				call.Customer.defaultSalespersonId = SalespersonID;
				call.Customer.defaultDeskManagerId = DeskmanagerID;
				call.Customer.defaultLocationId = LocationID;
			}
			else
			{			
				// Reaching this branch means no enabled configuration matched; a 1 means a new row
				// was just added, otherwise one already exists but did not match.
				int retv = Database.ReportNewDealerAccount(call.Customer.DealerAccount, call.Customer.dealerName, call.Customer.provider, conn);
				if ( retv == 1 ) call.Customer.parseStatus = "New Dealer" ;
				else  call.Customer.parseStatus = "Inactive Dealer" ;
			}

			//figure out the authorizing manager, the location, and the salesperson to connect the lead with.
			//Redirect phone number check for absence of value, for tracking calls...just retrieve the salesperson
			if (call.Customer.UserID == "undefined" && call.Customer.dealerId != null)
			{
				call.Customer.salespersonId = call.Customer.defaultSalespersonId;
				call.Customer.Comments += String.Format("<BR>Salesperson: {0}",call.Customer.UserID);
			} 
			else if (call.Customer.UserID != null && call.Customer.dealerId != null)
														  //check for salesperson info now that we have the dealer info
			{
				DataTable SalesTable = Database.GetSalespersonInfo(call.Customer.UserID, call.Customer.dealerId, conn);
				Console.WriteLine("MParse Salesperson Acct: " + call.Customer.UserID);
				//my approach would be to write a sproc that returns relevant info, 
				//but since they didn't hire me...we're using a DataAdapater
				if (SalesTable.Rows.Count >= 1)
				{
					
					// If several employees match, the last row wins.
					foreach(DataRow row in SalesTable.Rows) {						
						Console.WriteLine("Salesperson Found:" + row["Signature"]);
						//set the salesperson info/manager info
						call.Customer.deskManagerId = Convert.ToInt32(row["AuthorizingManagerID"]);
						call.Customer.salespersonId = Convert.ToInt32(row["EmployeeID"]);
						call.Customer.locationId = Convert.ToInt32(row["LocationID"]);
					}
				}
				else
				{
					//try to update the salesperson record, adding the USER ID
					int retv = Database.UpdateSalespersonAccount(call.Customer.UserID, call.Customer.SalespersonFirstName, call.Customer.SalespersonLastName, call.Customer.dealerId, conn);
					// The query is run again so the newly linked employee's IDs are loaded; the
					// status is cleared only if that query returns a row.
					if (retv >= 1)
					{
						//we have to rerun the query to get the greatest salesperson
						DataTable UpdatedSales = Database.GetSalespersonInfo(call.Customer.UserID, call.Customer.dealerId, conn);
						foreach(DataRow row in UpdatedSales.Rows) {						
							Console.WriteLine("Updated Salesperson Found:" + row["Signature"]);
							//set the salesperson info/manager info
							call.Customer.deskManagerId = Convert.ToInt32(row["AuthorizingManagerID"]);
							call.Customer.salespersonId = Convert.ToInt32(row["EmployeeID"]);
							call.Customer.locationId = Convert.ToInt32(row["LocationID"]);
							//we found a good match so clear the parseStatus to import the lead
							call.Customer.parseStatus = null;
						}
						
					}
					else
					{
						//can't find salesperson, so default and update the comments to reflect the change
						call.Customer.salespersonId = call.Customer.defaultSalespersonId;
						call.Customer.Comments += String.Format("<BR>Unknown User in Zenvoria: {0} {1}", call.Customer.SalespersonFirstName, call.Customer.SalespersonLastName);		
					}
				}
			}		
	
			//LAST CHECK: null values
			if(call.Customer.buyerLastName.Trim() == "" || call.Customer.buyerPhone == null || call.Customer.buyerPhone.Trim() == "")
				call.Customer.parseStatus = "No Customer Info";

			// Any status set along the way, such as New Dealer or No Customer Info, sends the call
			// to IgnoreCall instead of importing it.
			if (call.Customer.parseStatus == null)
				//import the call
				Database.Import(transactionID, 1, call, conn);
			else
				//or don't
				Database.IgnoreCall(transactionID, call.Customer.parseStatus, conn);
			
			//return something for the ignore codes, should they exist...I'm replacing the ignore
			//code logic with whether or not the dealerID exists....
			return "OK";
		}
	}
}
