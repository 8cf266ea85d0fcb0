/*
 * Wraps the SQL Server reads and writes for incoming call records. It stores the raw transaction
 * text, flags a transaction as ignored, looks up a dealer's configuration and employees, registers
 * unknown dealers, and hands a parsed call to the Customer_AddNewCall procedure. Every method is
 * static and works on a SqlConnection passed in by the caller. The command-based methods open and
 * close that connection themselves, and the adapter-based queries leave it to Fill, so each method
 * expects the connection to be closed on entry. MainCallParser.ParseCall calls them in order:
 * record, parse, look up the dealer, resolve the salesperson, then import or ignore.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace GalmeLix.CallParsers
{
	/// <summary>
	/// Summary description for Database.
	/// </summary>
	public class Database
	{
		/// <summary>
		/// Maps both null and the empty string to DBNull.Value so the procedure receives SQL NULL;
		/// for example "" becomes DBNull.Value, while "42" is passed through unchanged, boxed as an
		/// object.
		/// </summary>
		static object checkForNull(string obj)
		{
			return (obj != "" && obj != null ) ? (object)obj : DBNull.Value;
		}

		/// <summary>
		/// Returns every CallTransactions row still waiting for processing, meaning not yet
		/// imported (ImportStatus 0) and not flagged Ignore. Fill opens and closes a closed
		/// connection by itself, so no explicit Open is needed here.
		/// </summary>
		public static DataTable GetCallTransactions(SqlConnection conn)
		{
			//get call transactions into a data table, filter unfinished call transactions
			SqlDataAdapter adapter = new SqlDataAdapter("SELECT * FROM CallTransactions WHERE ImportStatus = 0 and Ignore = 0 ", conn);
			//declare a DataTable to fill
			DataTable table = new DataTable();
			//fill it
			adapter.Fill(table);
			
			return table;
		}

		/// <summary>
		/// Inserts the raw message text and returns the identity value generated for the new row;
		/// the caller then uses that number as the transaction id in later IgnoreCall or Import
		/// calls.
		/// </summary>
		public static int RecordTransaction(string Transaction, SqlConnection conn)
		{
			SqlCommand	cmd = new SqlCommand("Insert CallTransactions (TransactionData) Values(@TransData)",conn);
			// Open throws InvalidOperationException if the connection is already open, so this
			// method and every other method that calls Open needs the connection handed over
			// closed.
			conn.Open();
			cmd.Parameters.Add(new SqlParameter("@TransData", Transaction));
			cmd.ExecuteNonQuery();
			//Get the ID of the call transaction just recorded
			cmd = new SqlCommand("SELECT @@IDENTITY", conn);
			// @@IDENTITY reports the last identity created in the current session, so it is read
			// on the same open connection before Close. SQL Server returns it as a numeric value,
			// hence Convert.ToInt32 rather than a cast.
			int CallTransactionId = Convert.ToInt32(cmd.ExecuteScalar());
			conn.Close();
			return CallTransactionId;
		}

		//Ignore a call by recording a reason and setting the ignore flag
		public static void IgnoreCall(int CallId,string IgnoreReason, SqlConnection conn)
		{
			// Sets the Ignore flag and stores the reason text, for example "Format Not ADF" or a
			// parse status such as "New Dealer". Once set, the row no longer appears in the
			// GetCallTransactions result.
			SqlCommand cmd = new SqlCommand("UPDATE CallTransactions SET Ignore = 1, IgnoreReason = @IgnoreReason WHERE CallTransactionID = @CallId", conn);
			conn.Open();
			cmd.Parameters.Add(new SqlParameter("@CallId", CallId));
			cmd.Parameters.Add(new SqlParameter("@IgnoreReason", IgnoreReason));
			cmd.ExecuteNonQuery();
			conn.Close();
		}

		//Check the dealer data
		public static DataTable GetDealerInfo(string DealerAccount, string Provider, string DealerName, string RedirectPhone, SqlConnection conn)
		{
			//declare an adapter and get the information from the db
			SqlDataAdapter adapter = new SqlDataAdapter("SELECT top 1 * FROM CallDealerConfiguration WHERE " + 
			                                            "Enabled = 1 and " +
			                                            "DealerAccount = @DealerAccount and " +
														"Provider = @Provider and " +
												        "DealerName = @DealerName and " +
			                                            "(RedirectPhoneNumber is Null or RedirectPhoneNumber = @RedirectPhone ) " +
			                                            "order by RedirectPhoneNumber desc", conn);
			// A row whose RedirectPhoneNumber is NULL matches any redirect number. SQL Server
			// sorts NULLs lowest, so ordering descending puts them last. With TOP 1, a row
			// matching the exact redirect number therefore wins over the catch-all row for the
			// same dealer.
			adapter.SelectCommand.Parameters.Add(new SqlParameter("@DealerAccount", DealerAccount));
			adapter.SelectCommand.Parameters.Add(new SqlParameter("@Provider", Provider));
			adapter.SelectCommand.Parameters.Add(new SqlParameter("@DealerName", DealerName));
			adapter.SelectCommand.Parameters.Add(new SqlParameter("@RedirectPhone", RedirectPhone));

			//declare a DataTable to fill
			DataTable table = new DataTable();
			//fill it
			adapter.Fill(table);
			// The table holds zero or one row; an empty table means no enabled configuration
			// matched all four values.
			return table;
		}

		//call Proc to retrieve IDs for the dealer defined within the ADF data
		public static void Leads_GetDealerInfo(SqlConnection dbConn, string DealerAccount, string Provider, string DealerName, string ServicePhone, string RedirectPhone, out string DealerID, out int LocationID, out int DeskmanagerID, out int SalespersonID)
		{
			//intantiate a command
			SqlCommand sqlComm = new SqlCommand("Leads_GetCallConfiguration");
			// Runs the Leads_GetCallConfiguration procedure with the parsed identifiers and reads
			// four output parameters back into the out arguments.
			sqlComm.Connection = dbConn;
			sqlComm.CommandType = CommandType.StoredProcedure;
			//open the connection
			dbConn.Open();
			//create the parameters
			sqlComm.Parameters.Add(new SqlParameter("@Provider", Provider));
			sqlComm.Parameters.Add(new SqlParameter("@DealerAccount", DealerAccount));
			sqlComm.Parameters.Add(new SqlParameter("@DealerName", DealerName));
			sqlComm.Parameters.Add(new SqlParameter("@ServicePhone", ServicePhone));
			sqlComm.Parameters.Add(new SqlParameter("@RedirectPhone", RedirectPhone));
			//out params
			sqlComm.Parameters.Add(new SqlParameter("@DealerId", SqlDbType.Char,5));
			// Output parameters are declared with a type, and DealerId also with a size of 5, so
			// the provider knows what to return; the direction must be set before ExecuteNonQuery
			// runs.
			sqlComm.Parameters["@DealerId"].Direction = ParameterDirection.Output;
			sqlComm.Parameters.Add(new SqlParameter("@LocationId", SqlDbType.Int));
			sqlComm.Parameters["@LocationId"].Direction = ParameterDirection.Output;
			sqlComm.Parameters.Add(new SqlParameter("@DeskManagerId", SqlDbType.Int));
			sqlComm.Parameters["@DeskManagerId"].Direction = ParameterDirection.Output;
			sqlComm.Parameters.Add(new SqlParameter("@SalespersonId", SqlDbType.Int));
			sqlComm.Parameters["@SalespersonId"].Direction = ParameterDirection.Output;
			// The direct casts below need the procedure to set every output. A NULL output arrives
			// as DBNull.Value and its cast throws InvalidCastException, which reaches the caller
			// after the finally block has closed the connection.
			try
			{
				//execute
				sqlComm.ExecuteNonQuery();
				//return the out values
				DealerID = (string)sqlComm.Parameters["@DealerId"].Value;
				LocationID = (int)sqlComm.Parameters["@LocationId"].Value;
				DeskmanagerID = (int)sqlComm.Parameters["@DeskManagerId"].Value;
				SalespersonID = (int)sqlComm.Parameters["@SalespersonId"].Value;
			}
			finally
			{
				//close the connection
				dbConn.Close();
			}
		}

		//Insert new Dealer Entries in the DB
		public static int ReportNewDealerAccount(string DealerAccount, string DealerName, string Provider, SqlConnection conn)
		{
			// Inserts a CallDealerConfiguration row only when no row with the same account and
			// provider exists, so repeated calls from one unknown dealer add it once. The return
			// value is the rows-affected count from ExecuteNonQuery, which is 1 when the insert
			// ran. The caller reads 1 as a new dealer and anything else as an inactive one.
			SqlCommand		 cmd = new SqlCommand("if (select count(*) from CallDealerConfiguration where DealerAccount = @DealerAccount and Provider = @Provider) = 0" +
				 								  "Begin"+
												  "   Insert CallDealerConfiguration (DealerAccount, DealerName, Provider) Values (@DealerAccount, @DealerName, @Provider)" +
												  "	 End",conn);
			conn.Open();
			cmd.Parameters.Add(new SqlParameter("@DealerAccount", DealerAccount));
			cmd.Parameters.Add(new SqlParameter("@DealerName", DealerName));
			cmd.Parameters.Add(new SqlParameter("@Provider", Provider));

			int retval = cmd.ExecuteNonQuery();
			conn.Close();
			return retval;
		}

		//select employee from the database
		public static DataTable GetSalespersonInfo(string UserID, string DealerID, SqlConnection conn)
		{
			//declaare an adapter and fill it with the employee data
			SqlDataAdapter adapter = new SqlDataAdapter("SELECT * FROM Employees WHERE RemoveDate is null and callsystemid is not null and callsystemid != '' and CallSystemID = @UserID " + "and DealerId = @DealerID", conn);
			// Matches employees without a RemoveDate whose CallSystemID equals the login from the
			// call, within one dealer. Blank and NULL ids are excluded, so an empty UserID never
			// finds anyone.
			adapter.SelectCommand.Parameters.Add(new SqlParameter("@UserID", UserID));
			adapter.SelectCommand.Parameters.Add(new SqlParameter("@DealerID", DealerID));
			//declare the datatable to hold the data and fill it
			DataTable table = new DataTable();
			// Fill opens and closes the connection itself, as in GetCallTransactions.
			adapter.Fill(table);
			//return the table
			return table;
		}

		public static int UpdateSalespersonAccount(string UserID, string FirstName, string LastName, string DealerID, SqlConnection conn) 
		{
			// Links a call-system login to an employee, matched by dealer and by exact first and
			// last name. Returns the number of rows changed: 0 when no name matches, and more than
			// 1 if several employees of the dealer share the name.
			SqlCommand		 cmd = new SqlCommand("Update Employees set CallSystemID = @UserID " +
				"where DealerID = @DealerID and FirstName = @FirstName and LastName = @LastName",conn);
			conn.Open();
			cmd.Parameters.Add(new SqlParameter("@UserID", UserID));
			cmd.Parameters.Add(new SqlParameter("@FirstName", FirstName));
			cmd.Parameters.Add(new SqlParameter("@LastName", LastName));
			cmd.Parameters.Add(new SqlParameter("@DealerID", DealerID));
			int retval = cmd.ExecuteNonQuery();
			conn.Close();
			return retval;
		}

		/// <summary>
		/// Sends the parsed call to the Customer_AddNewCall procedure along with the transaction
		/// id, then writes the new customer id from the output parameter back into call.Customer.
		/// </summary>
		public static void Import(int CallId, int ImportStatus, CallLeadInfo call, SqlConnection conn)
		{
			//intantiate a command
			SqlCommand		 sqlComm = new SqlCommand("Customer_AddNewCall");
			sqlComm.Connection = conn;
			sqlComm.CommandType = CommandType.StoredProcedure;
			//open the connection
			conn.Open();
			//set up the parameters
			sqlComm.Parameters.Add(new SqlParameter("@DealerID", checkForNull(call.Customer.dealerId)));
			// String fields go through checkForNull so that blanks reach the procedure as NULL;
			// the integer ids are sent as they are.
			sqlComm.Parameters.Add(new SqlParameter("@dealerAccount", checkForNull(call.Customer.DealerAccount)));
			sqlComm.Parameters.Add(new SqlParameter("@dealerName", checkForNull(call.Customer.dealerName)));
			sqlComm.Parameters.Add(new SqlParameter("@salespersonID", call.Customer.salespersonId));
			sqlComm.Parameters.Add(new SqlParameter("@defaultSalespersonID", call.Customer.defaultSalespersonId));
			sqlComm.Parameters.Add(new SqlParameter("@UserID", checkForNull(call.Customer.UserID)));
			sqlComm.Parameters.Add(new SqlParameter("@SalespersonFirstName", checkForNull(call.Customer.SalespersonFirstName)));
			sqlComm.Parameters.Add(new SqlParameter("@SalespersonLastName", checkForNull(call.Customer.SalespersonLastName)));
			sqlComm.Parameters.Add(new SqlParameter("@DeskManagerID", call.Customer.deskManagerId));
			sqlComm.Parameters.Add(new SqlParameter("@defaultDeskManagerID", call.Customer.defaultDeskManagerId));
			sqlComm.Parameters.Add(new SqlParameter("@LocationID", call.Customer.locationId));
			sqlComm.Parameters.Add(new SqlParameter("@defaultLocationID", call.Customer.defaultLocationId));
			sqlComm.Parameters.Add(new SqlParameter("@CallTransactionID", CallId));
			sqlComm.Parameters.Add(new SqlParameter("@callBeginTime", checkForNull(call.Customer.callBeginTime)));
			sqlComm.Parameters.Add(new SqlParameter("@callEndTime", checkForNull(call.Customer.callEndTime)));
			sqlComm.Parameters.Add(new SqlParameter("@callDuration", checkForNull(call.Customer.callDuration)));
			sqlComm.Parameters.Add(new SqlParameter("@callEvent", checkForNull(call.Customer.callEvent)));
			sqlComm.Parameters.Add(new SqlParameter("@callServiceLabel", checkForNull(call.Customer.callServiceLabel)));
			sqlComm.Parameters.Add(new SqlParameter("@callNumber", checkForNull(call.Customer.callNumber)));
			sqlComm.Parameters.Add(new SqlParameter("@callForwardNumber", checkForNull(call.Customer.callForwardNumber)));
			sqlComm.Parameters.Add(new SqlParameter("@callURL", checkForNull(call.Customer.callURL)));
			sqlComm.Parameters.Add(new SqlParameter("@BuyerPhone", checkForNull(call.Customer.buyerPhone)));
			sqlComm.Parameters.Add(new SqlParameter("@BuyerFirstName", checkForNull(call.Customer.buyerFirstName)));
			sqlComm.Parameters.Add(new SqlParameter("@BuyerMiddleInitial", (call.Customer.buyerMiddleInitial != "") ? (object)call.Customer.buyerMiddleInitial : DBNull.Value));
			sqlComm.Parameters.Add(new SqlParameter("@BuyerLastName", checkForNull(call.Customer.buyerLastName)));
			sqlComm.Parameters.Add(new SqlParameter("@BuyerFullName", (call.Customer.buyerFullName != "") ? (object)call.Customer.buyerFullName : DBNull.Value ));
			sqlComm.Parameters.Add(new SqlParameter("@BuyerMailingAddress", checkForNull(call.Customer.buyerMailingAddress)));
			sqlComm.Parameters.Add(new SqlParameter("@BuyerCity", checkForNull(call.Customer.buyerCity)));
			sqlComm.Parameters.Add(new SqlParameter("@BuyerState", checkForNull(call.Customer.buyerState)));
			sqlComm.Parameters.Add(new SqlParameter("@BuyerZip", checkForNull(call.Customer.buyerZip)));
			sqlComm.Parameters.Add(new SqlParameter("@Comments", checkForNull(call.Customer.Comments)));
			sqlComm.Parameters.Add(new SqlParameter("@LeadType", checkForNull(call.LeadType)));
			// Source is fixed, so every call imported through this method is labelled "Incoming
			// Call".
			sqlComm.Parameters.Add(new SqlParameter("@Source", "Incoming Call"));
			//out params
			sqlComm.Parameters.Add(new SqlParameter("@CustomerId", SqlDbType.Int));
			sqlComm.Parameters["@CustomerId"].Direction = ParameterDirection.Output;

			try
			{
				//execute the command
				sqlComm.ExecuteNonQuery();
				//set the CustomerID
				call.Customer.CustomerId = (int)sqlComm.Parameters["@customerid"].Value;
			}
			finally
			{
				// Closes through sqlComm.Connection, which is the same object as conn, whether or
				// not the procedure call or the read of @CustomerId throws.
				sqlComm.Connection.Close();
			}
		}
	}
}
