/*
 * Finds likely duplicate customer records for one dealer and ranks them by a weighted similarity
 * score. The int overload loads the customer's own row and VINs, then passes the resulting
 * CustomerInfo to the main overload. The main overload first queries customers by each VIN. When
 * no VIN hit reached a total of 80, it calls a stored procedure that looks for name, address and
 * email candidates. CompareRecords scores every candidate against the defaults set in the
 * constructor, and CustomerInfoComparator orders the results.
 */
using System;
using System.Data;
using System.Collections;
using System.Data.SqlClient;

namespace GalmeLix.WeightedMerge {

	//testing class to match customers in the customer database...

	public class MergeTest {

		/// <summary>
		/// Every query here uses this connection; SqlDataAdapter.Fill opens and closes it itself
		/// when it is closed.
		/// </summary>
		private SqlConnection conn;
		/// <summary>
		/// Points per matching field: CompareRecords gives a field either its full value here or 0,
		/// never part of it. These values add to 100, and MiddieInitial contributes nothing.
		/// </summary>
		private ComponentWeights defaultWeights;

		public MergeTest(SqlConnection conn) {
			this.conn = conn; 
			defaultWeights = new ComponentWeights();
			defaultWeights.Vin = 20;
			defaultWeights.FirstName = 20;
			defaultWeights.LastName = 35;
			defaultWeights.MiddieInitial = 0;
			defaultWeights.Address = 10;
			defaultWeights.City = 2;
			defaultWeights.State = 2;
			defaultWeights.ZipCode = 1;
			defaultWeights.PhoneNumber = 10;
		}
		/// <summary>
		/// Returns an empty array when no row has this id; otherwise the loaded record goes to the
		/// CustomerInfo overload.
		/// </summary>
		public CustomerInfo[] MatchCustomers(int CustomerId) {
			SqlDataAdapter da = new SqlDataAdapter(@"
SELECT dealerId, buyerfirstname, buyermiddleinitial, buyerlastname, buyermailingaddress,
       buyercity, buyerstate, buyerzip, buyerhomephone
  FROM customers
 WHERE customerid = @customerid", this.conn);
			da.SelectCommand.Parameters.Add(new SqlParameter("@CustomerId", CustomerId));
			DataTable dtCustomer = new DataTable();
			da.Fill(dtCustomer);
			if (dtCustomer.Rows.Count > 0) {
				DataRow row = dtCustomer.Rows[0];
				CustomerInfo ci = new CustomerInfo(row["dealerid"].ToString(),
					row["buyerfirstname"],
					row["buyermiddleinitial"],
					row["buyerlastname"],
					row["buyermailingaddress"],
					row["buyercity"],
					row["buyerstate"],
					row["buyerzip"],
					row["buyerhomephone"]);
				ci.CustomerId = CustomerId;
				// VINs must be loaded before delegating, since the VIN search loops over
				// custToMatch.Vins.
				ci.GetVinsFromDatabase(this.conn);
				return MatchCustomers(ci);
			}
			else return new CustomerInfo[0];
		}
		/// <summary>
		/// Returns VIN hits plus, when needed, name-search hits, sorted highest score first with
		/// ties by ascending customer id; the customer itself is skipped in both searches.
		/// </summary>
		public CustomerInfo[] MatchCustomers(CustomerInfo custToMatch) {
			ArrayList customerInfosFound = new ArrayList();
			ArrayList vinCustomerIds = new ArrayList();
			SortedList sortedList = new SortedList();
			DataSet ds = new DataSet();
			SqlDataAdapter da;
			int maxWeightFound = 0;

			foreach (string vin in custToMatch.Vins) {
				//start by searching the vin numbers.
				da = new SqlDataAdapter(@"
SELECT customerid, salesperson1id, buyerfirstname, buyermiddleinitial, buyerlastname, buyermailingaddress, buyercity, buyerstate, buyerzip, buyerhomephone, description
 from customers 
 WHERE dealerid = @dealerid 
   AND customerid = -1 /*(customerid IN (SELECT customerid FROM purchases WHERE vin = @vin)
     OR customerid IN (select customerid FROM servicevehicles sv, Newvehicles v
      WHERE sv.vehicleid = v.vehicleid AND v.vin = @vin) ) */
ORDER BY customerid
", this.conn);
				da.SelectCommand.Parameters.Add(new SqlParameter("@vin", vin));
				da.SelectCommand.Parameters.Add(new SqlParameter("@dealerid", custToMatch.DealerId));
				// Tables[0] is the "customers_vin" table; it is emptied so each VIN scores only its own rows.
				ds.Clear();
				da.Fill(ds, "customers_vin");
				if (ds.Tables[0].Rows.Count > 0) {
					//iterate through each row from the database...
					foreach (DataRow row in ds.Tables[0].Rows) {
						// skip the customer itself if it came in the list...
						if ((int)row["customerid"] == custToMatch.CustomerId) continue;
						
						CustomerInfo foundInfo = CustomerInfo.MakeCustomerInfoFromRow(custToMatch.DealerId, row);
						// Adding the searched VIN before scoring puts the same string in both VIN
						// lists, so CompareRecords always awards the Vin weight (20) to these
						// hits.
						foundInfo.AddVin(vin); //add vin because we found it...
						foundInfo.Weights = CompareRecords(custToMatch, foundInfo);
						int totalWeight = foundInfo.Weights.GetTotalWeight();
						sortedList[totalWeight] = (int)row["customerid"];
						// Only VIN hits raise maxWeightFound, so the threshold below depends on
						// them alone.
						if (totalWeight > maxWeightFound) maxWeightFound = totalWeight;
						customerInfosFound.Add(foundInfo);
						// Remembered so the name search below does not add these customers a
						// second time.
						vinCustomerIds.Add(foundInfo.CustomerId);
					}
				}
			}
			
			// The name search also runs when there were no VINs or no VIN hits, because
			// maxWeightFound then stays 0.
			if (maxWeightFound < 80) { //search by last name / first name / address
				da = new SqlDataAdapter("Dealer_GetPossibleMatchesForCustomer", this.conn);
				da.SelectCommand.Parameters.Add(new SqlParameter("@lastname",custToMatch.LastName));
				da.SelectCommand.Parameters.Add(new SqlParameter("@firstname",custToMatch.FirstName));
				da.SelectCommand.Parameters.Add(new SqlParameter("@mailingaddress",custToMatch.Address));
				da.SelectCommand.Parameters.Add(new SqlParameter("@dealerid",custToMatch.DealerId));
				da.SelectCommand.Parameters.Add(new SqlParameter("@emailaddress",custToMatch.EmailAddress));
				da.SelectCommand.CommandType = CommandType.StoredProcedure ;
				// CommandTimeout is in seconds.
				da.SelectCommand.CommandTimeout=60000;

				da.Fill(ds, "customers_lastname");
				if (ds.Tables["customers_lastname"].Rows.Count > 0) {
					//iterate through each row from the database...
					foreach (DataRow row in ds.Tables["customers_lastname"].Rows) {
						// skip the customer itself if it came in the list, and those the VIN search found...
						if ((int)row["customerid"] == custToMatch.CustomerId || vinCustomerIds.Contains((int)row["customerid"])) continue;
						
						CustomerInfo foundInfo = CustomerInfo.MakeCustomerInfoFromRow(custToMatch.DealerId, row);
						// Name hits get no VIN added, so their Vin weight comes only from VINs
						// already on the found record.
						foundInfo.Weights = CompareRecords(custToMatch, foundInfo);
						customerInfosFound.Add(foundInfo);
					}
				}
			}

			customerInfosFound.Sort(new GalmeLix.WeightedMerge.CustomerInfoComparator());
			return (CustomerInfo[])customerInfosFound.ToArray(typeof(CustomerInfo));
		}


		/// <summary>
		/// Scores custY against custX field by field. Names, address, city and state are compared
		/// ignoring case.
		/// </summary>
		private ComponentWeights CompareRecords(CustomerInfo custX, CustomerInfo custY)  {
			ComponentWeights weights = new ComponentWeights();

			//if any of the vin numbers are the same for the customer, then that weight is filled...
			foreach (string strX in custX.Vins) {
				foreach (string strY in custY.Vins) {
					// Any shared VIN gives the Vin weight once, however many VINs match.
					if (strX == strY) weights.Vin = defaultWeights.Vin;
				}
			}
			
			//the rest of criteria are standard: same name, same address...
			if (custX.FirstName.ToLower() == custY.FirstName.ToLower())
				weights.FirstName = defaultWeights.FirstName;

			if (custX.MiddielInitial.ToLower() == custY.MiddielInitial.ToLower())
				weights.MiddieInitial = defaultWeights.MiddieInitial;

			if (custX.LastName.ToLower() == custY.LastName.ToLower())
				weights.LastName = defaultWeights.LastName;

			if (custX.Address.ToLower() == custY.Address.ToLower())
				weights.Address = defaultWeights.Address;
			else {
				string[] partsX = custX.Address.ToLower().Split(' ');
				string[] partsY = custY.Address.ToLower().Split(' ');
				// Example: "12 Oak St" vs "12 Oak Street" both have 3 words and 2 match, so count
				// 2 >= 3-1 gives the address weight. Addresses with different word counts never
				// get it here.
				if (partsX.Length == partsY.Length && partsX.Length > 1) {
					int count = 0;
					for (int i=0; i<partsX.Length; i++) {
						if (partsX[i] == partsY[i]) count++;
					}
					// A one-word address has to be equal, which the check above already tried.
					if (count >= partsX.Length-1)
						weights.Address = defaultWeights.Address;
				}
			}

			if (custX.City.ToLower() == custY.City.ToLower())
				weights.City = defaultWeights.City;

			if (custX.State.ToLower() == custY.State.ToLower())
				weights.State = defaultWeights.State;

			if (custX.ZipCode == custY.ZipCode)
				weights.ZipCode = defaultWeights.ZipCode;
			else if ((custX.ZipCode.Length >= 5 && custY.ZipCode.Length >= 5) &&
				(custX.ZipCode.Substring(0,5) == custY.ZipCode.Substring(0,5)))
				weights.ZipCode = defaultWeights.ZipCode;

			if (custX.PhoneNumber == custY.PhoneNumber)
				weights.PhoneNumber = defaultWeights.PhoneNumber;
			// A blank phone on either side scores 0, so two blank numbers do not count as a match.
			if (custX.PhoneNumber == "" || custY.PhoneNumber == "")
				weights.PhoneNumber = 0;

			// The middle initial counts only when a first or last name also matched.
			if (weights.FirstName == 0 && weights.LastName == 0)
				weights.MiddieInitial = 0;

			return weights;
		}
	}

	/// <summary>
	/// Orders CustomerInfo by total weight descending, then by customer id ascending.
	/// </summary>
	class CustomerInfoComparator : IComparer {
		public CustomerInfoComparator() { }
		public int Compare(object o1, object o2) {
			CustomerInfo c1 = (CustomerInfo)o1;
			CustomerInfo c2 = (CustomerInfo)o2;
			if (c2.Weights.GetTotalWeight() == c1.Weights.GetTotalWeight()) {
				return c1.CustomerId.CompareTo(c2.CustomerId);
			}
			// Example: a total of 65 for c1 and 40 for c2 gives 40 - 65 = -25, so c1 sorts first.
			return c2.Weights.GetTotalWeight() - c1.Weights.GetTotalWeight();
		}
	}
}
