/*
 * Runs GalmeLix's database jobs over the Testing connection: call parsing, dealer configuration,
 * the list of pending calls, dealer and employee options, the dealer tree, weighted customer
 * matching and registry-based connection strings. Query runs one parameterised statement and
 * returns its scalar result. Parse sends a message through MainCallParser.ParseCall and reads back
 * the newest call transaction with its joined customer and salesperson.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GalmeLix.CallParsers;
using GalmeLix.WeightedMerge;
using Microsoft.Win32;
using Xunit;

namespace GalmeLix.Tests
{
	/// <summary>
	/// GalmeLix's database jobs against the SQL Server stand-in (stubs/SqlServer) on a fresh schema;
	/// each test makes its own rows under its own dealer.
	/// </summary>
	public class DatabaseJobTests
	{
		static SqlConnection Conn()
		{
			// The connection is returned unopened; Query opens and closes it itself, and
			// SqlDataAdapter.Fill opens a closed connection on its own.
			return new DBConnection(DBConnectionType.Testing).Connection;
		}

		static object Query(string sql, params object[] values)
		{
			SqlConnection conn = Conn();
			SqlCommand cmd = new SqlCommand(sql, conn);
			for (int i = 0; i < values.Length; i++)
				cmd.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
			conn.Open();
			// The finally block closes the connection even when the statement throws.
			try { return cmd.ExecuteScalar(); }
			finally { conn.Close(); }
		}

		static string Adf(string account, string userId, string phone)
		{
			// The account goes into serviceAccountNumber, the user id into userIdentification and
			// the phone into the voice phone. The duration element matters, because a call without
			// one is parsed as an initial call.
			return "<?xml version=\"1.0\"?><adf><prospect><requestdate>2024-05-01T10:00:00</requestdate><customer><contact>" +
				"<name part=\"first\">Ann</name><name part=\"last\">Buyer</name><phone type=\"voice\">" + phone + "</phone></contact>" +
				"<comments><user><serviceAccountNumber>" + account + "</serviceAccountNumber><serviceAccountName>Test Motors</serviceAccountName>" +
				"<userIdentification>" + userId + "</userIdentification><userName part=\"first\">Sam</userName><userName part=\"last\">Seller</userName></user>" +
				"<call><duration>65</duration><redirectNumber>5555550199</redirectNumber></call></comments></customer>" +
				"<provider><name>CallSource</name></provider></prospect></adf>";
		}

		// ParseCall records the message itself; the last call transaction with its customer and salesperson.
		static DataRow Parse(string body)
		{
			// ParseCall returns "OK" even for calls it ignores, as the ignore tests below show.
			Assert.Equal("OK", MainCallParser.ParseCall(body, 0, Conn()));
			DataTable t = new DataTable();
			// The LEFT JOINs keep the transaction row when no customer or salesperson was linked,
			// as happens for ignored calls.
			new SqlDataAdapter("SELECT top 1 t.CallTransactionID, t.Ignore, t.IgnoreReason, t.ImportStatus, t.CustomerId, c.buyerlastname, c.buyerhomephone, e.LastName, e.CallSystemID " +
				"FROM CallTransactions t LEFT JOIN customers c ON c.customerid = t.CustomerId LEFT JOIN Employees e ON e.EmployeeID = c.salesperson1id " +
				"ORDER BY t.CallTransactionID desc", Conn()).Fill(t);
			return t.Rows[0];
		}

		/// <summary>
		/// Both cases expect the same linked salesperson. For ACC1 the employee's CallSystemID
		/// already equals the userIdentification. For ACC2 it is inserted as null, yet after
		/// parsing it reads back as "u-ACC2", so linking by name also fills in the id.
		/// </summary>
		[Theory]
		[InlineData("ACC1", true)]	// salesperson known by call-system id
		[InlineData("ACC2", false)]	// unknown id: the salesperson is linked by name
		public void ParseCallImportsCallOfConfiguredDealer(string account, bool known)
		{
			// Enabled is 1 and DealerId equals the account; LocationId 3 and DeskManagerId 7 match
			// the employee's LocationID and AuthorizingManagerID below.
			Query("Insert CallDealerConfiguration (DealerAccount, DealerName, Provider, Enabled, DealerId, LocationId, DeskManagerId, SalespersonId) Values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
				account, "Test Motors", "CallSource", 1, account, 3, 7, 8);
			Query("Insert Employees (DealerId, FirstName, LastName, Signature, CallSystemID, AuthorizingManagerID, LocationID) Values (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
				account, "Sam", "Seller", "S. Seller", known ? "u-" + account : null, 7, 3);

			DataRow call = Parse(Adf(account, "u-" + account, "(555) 123-4567"));

			Assert.Equal(1, call["ImportStatus"]);
			Assert.Equal(0, call["Ignore"]);
			Assert.IsType<int>(call["CustomerId"]);
			Assert.Equal("Buyer", call["buyerlastname"]);
			// "(555) 123-4567" is stored as its ten digits only.
			Assert.Equal("5551234567", call["buyerhomephone"]);
			Assert.Equal("Seller", call["LastName"]);
			Assert.Equal("u-" + account, call["CallSystemID"]);
			// GetDealerInfo looks up the dealer by account, provider, name and redirect number,
			// and finds the configuration inserted above.
			Assert.Equal(account, Database.GetDealerInfo(account, "CallSource", "Test Motors", "5555550199", Conn()).Rows[0]["DealerId"]);
		}

		[Fact]
		public void ParseCallReportsNewThenInactiveDealer()
		{
			// ACC9 has no configuration row. The first parse ignores the call as a new dealer; the
			// second ignores it as inactive; the count check shows only one configuration row
			// exists after both.
			string body = Adf("ACC9", "u9", "5551234567");
			Assert.Equal("New Dealer", Parse(body)["IgnoreReason"]);
			Assert.Equal("Inactive Dealer", Parse(body)["IgnoreReason"]);
			Assert.Equal(1, Convert.ToInt32(Query("SELECT count(*) FROM CallDealerConfiguration WHERE DealerAccount = @p0", "ACC9")));
		}

		[Theory]
		[InlineData(false, "Format Not ADF")]
		[InlineData(true, "No Customer Info")]
		public void ParseCallIgnoresCall(bool adf, string reason)
		{
			// Plain text is rejected as not ADF. An ADF message whose only customer detail is an
			// empty phone has no customer info.
			DataRow call = Parse(adf ? Adf("ACC4", "u4", "") : "Call from 555-123-4567");

			Assert.Equal(reason, call["IgnoreReason"]);
			Assert.Equal(0, call["ImportStatus"]);
			// The ignored transaction must not appear among the calls still to import.
			Assert.Empty(Database.GetCallTransactions(Conn()).Select("CallTransactionID = " + call["CallTransactionID"]));
		}

		[Fact]
		public void GetCallTransactionsListsTheCallsStillToImport()
		{
			// RecordTransaction stores the raw message and returns the new CallTransactionID; a
			// transaction just recorded counts as pending.
			int pending = Database.RecordTransaction("<adf></adf>", Conn());
			Assert.Single(Database.GetCallTransactions(Conn()).Select("CallTransactionID = " + pending));
		}

		[Fact]
		public void OptionsRoundTrip()
		{
			Options.SetDealerOption(OptionDefinitions.aaXchange, 41, true);
			Options.SetDealerOption(OptionDefinitions.PhantomDaysAfter, 41, 14);
			Options.SetEmployeeOption(OptionDefinitions.aaXchange, 41, 7, false);

			Assert.True(Options.GetDealerOptionAsBool(OptionDefinitions.aaXchange, 41));
			Assert.Equal(14, Options.GetDealerOptionAsInt(OptionDefinitions.PhantomDaysAfter, 41));
			Assert.False(Options.GetEmployeeOptionAsBool(OptionDefinitions.aaXchange, 41, 7));
			// Employee 8 has no value of its own and gets the dealer's true; employee 7's own
			// false overrides it. Skoots was never set and reads as false.
			Assert.True(Options.GetEmployeeOptionAsBool(OptionDefinitions.aaXchange, 41, 8));
			Assert.False(Options.GetDealerOptionAsBool(OptionDefinitions.Skoots, 41));

			// A stored string that is neither a boolean nor a number makes both typed getters
			// throw ArgumentException.
			Options.SetDealerOption(OptionDefinitions.aaXchange, 41, "yes");
			Assert.Throws<ArgumentException>(() => Options.GetDealerOptionAsBool(OptionDefinitions.aaXchange, 41));
			Assert.Throws<ArgumentException>(() => Options.GetDealerOptionAsInt(OptionDefinitions.aaXchange, 41));
		}

		[Fact]
		public void DealerTreeMergesParentsAndChildren()
		{
			// A > B > C; C > D > E; C > F; A > G
			string[] names = { "A", "B", "C", "D", "E", "F", "G" };
			// Dealer i gets truedealerid i+1, and parents holds each parent's truedealerid, with 0
			// meaning none. So C (3) has parent B (2), F (6) has parent C (3), and G (7) hangs off
			// A (1).
			int[] parents = { 0, 1, 2, 3, 4, 3, 1 };
			for (int i = 0; i < names.Length; i++)
				Query("Insert dealers (truedealerid, dealerid, name, parentdealerid) Values (@p0, @p1, @p2, @p3)",
					i + 1, "DT00" + (i + 1), names[i], parents[i] == 0 ? null : (object)parents[i]);

			// For C the result holds its ancestors A and B, C itself, and its descendants D, E and
			// F, but not G in the other branch. position is the output order and level is the
			// depth, so F sits at level 4 like its sibling D.
			DataTable tree = DealerTree.GetParentsAndChildrenOfDealer(3);
			string shown = "";
			foreach (DataRow row in tree.Rows)
				shown += String.Format("{0}/{1}/{2} ", row["position"], row["level"], row["name"]);

			Assert.Equal("1/1/A 2/2/B 3/3/C 4/4/D 5/5/E 6/4/F ", shown);
			// Seven rows are expected, one for each dealer inserted above.
			Assert.Equal(7, DealerTree.GetChildDealers().Rows.Count);
		}

		[Fact]
		public void MatchCustomersRanksOthersOfTheDealer()
		{
			string insert = "Insert customers (dealerid, buyerfirstname, buyerlastname, buyermailingaddress, buyercity, buyerstate, buyerzip, buyerhomephone) " +
				"Values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7); SELECT @@IDENTITY";
			// Candidates come only from the same dealer as self. The MC002 row is an exact copy
			// but belongs to another dealer, and Jones shares only the city, state and zip;
			// neither appears among the results.
			int self = Convert.ToInt32(Query(insert, "MC001", "Ann", "Smith", "12 Main St", "Springfield", "IL", "62701", "5551112222"));
			int lastNameOnly = Convert.ToInt32(Query(insert, "MC001", "Bob", "Smith", "9 Oak Ave", "Springfield", "IL", "62702", "5559990000"));
			int nearlyAll = Convert.ToInt32(Query(insert, "MC001", "Ann", "Smith", "12 Main Street", "Springfield", "IL", "62701-1234", "5551112222"));
			Query(insert, "MC002", "Ann", "Smith", "12 Main St", "Springfield", "IL", "62701", "5551112222");
			Query(insert, "MC001", "Cy", "Jones", "1 Elm Rd", "Springfield", "IL", "62701", "5551230000");

			GalmeLix.WeightedMerge.CustomerInfo[] found = new MergeTest(Conn()).MatchCustomers(self);

			Assert.Equal(new[] { nearlyAll, lastNameOnly }, Array.ConvertAll(found, c => c.CustomerId));
			// Matches come back by total weight, highest first: the near-duplicate scores 80 and
			// the customer who shares only the last name scores 39.
			Assert.Equal(new[] { 80, 39 }, Array.ConvertAll(found, c => c.Weights.GetTotalWeight()));

			// VIN1 is bought twice and VIN2 comes through a service vehicle. GetVinsFromDatabase
			// combines both sources and yields VIN1 once; the sort is there because their order is
			// not fixed.
			Query("Insert purchases (customerid, vin) Values (@p0, @p1)", self, "VIN1");
			Query("Insert purchases (customerid, vin) Values (@p0, @p1)", self, "VIN1");
			int vehicle = Convert.ToInt32(Query("Insert newvehicles (vin) Values (@p0); SELECT @@IDENTITY", "VIN2"));
			Query("Insert servicevehicles (customerid, vehicleid) Values (@p0, @p1)", self, vehicle);
			GalmeLix.WeightedMerge.CustomerInfo info = new GalmeLix.WeightedMerge.CustomerInfo();
			info.CustomerId = self;
			info.GetVinsFromDatabase(Conn());
			string[] vins = info.Vins;
			Array.Sort(vins);
			Assert.Equal(new[] { "VIN1", "VIN2" }, vins);
		}

		[Fact]
		public void DBConnectionReadsRegistry()
		{
			// The "-dev" argument selects the development connection string and no arguments
			// selects production. PostClose has no registry entry and throws unless a connection
			// string is passed in, which is then used as given.
			Assert.EndsWith("Application Name=GalmeLix Development", new DBConnection(new[] { "-dev" }).ConnString);
			Assert.EndsWith("Application Name=GalmeLix Production", new DBConnection().ConnString);
			Assert.Throws<ArgumentException>(() => new DBConnection(DBConnectionType.PostClose));
			Assert.Equal("Data Source=elsewhere", new DBConnection(DBConnectionType.PostClose, "Data Source=elsewhere").ConnString);

			// Deleting the Connection Strings key shows that the Testing type needs the registry.
			// Its names and values are saved first and written back in finally, so later tests can
			// still connect. Opening a LocalMachine key for writing needs administrator rights.
			RegistryKey zenvoria = Registry.LocalMachine.OpenSubKey(@"Software\Zenvoria", true);
			RegistryKey strings = zenvoria.OpenSubKey("Connection Strings");
			string[] names = strings.GetValueNames();
			object[] values = Array.ConvertAll(names, n => strings.GetValue(n));
			zenvoria.DeleteSubKeyTree("Connection Strings");
			try
			{
				Assert.Throws<ArgumentException>(() => new DBConnection(DBConnectionType.Testing));
			}
			finally
			{
				strings = zenvoria.CreateSubKey("Connection Strings");
				for (int i = 0; i < names.Length; i++)
					strings.SetValue(names[i], values[i]);
			}
		}
	}
}
