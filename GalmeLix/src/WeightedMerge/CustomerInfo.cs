/*
 * Holds one customer's identifying fields, dealer id, VIN list, optional ids and a weights object.
 * MakeCustomerInfoFromRow builds an instance from a DataRow by passing the buyer columns through
 * the constructor, which turns DBNull into empty strings and trims everything else. The customer
 * and salesperson ids are copied only when they are not DBNull. A blank last name falls back to
 * the description column. GetVinsFromDatabase queries by CustomerId, so CustomerId must be set
 * first; each VIN it finds goes through AddVin.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace GalmeLix.WeightedMerge
{
    public class CustomerInfo
    {
        public static CustomerInfo MakeCustomerInfoFromRow(string DealerId, DataRow dr)
        {
            // The row must have these buyer columns plus customerid, Salesperson1id and
            // description, because the DataRow string indexer throws ArgumentException for a
            // missing column.
            CustomerInfo ci = new CustomerInfo(DealerId, dr["buyerfirstname"], dr["buyermiddleinitial"], dr["buyerlastname"],
                dr["buyermailingaddress"], dr["buyercity"], dr["buyerstate"], dr["buyerzip"], dr["buyerhomephone"]);

            // Convert.ToInt32 accepts any numeric column type. When the value is DBNull,
            // CustomerId stays at its -1 default.
            if (!(dr["customerid"] is DBNull))
            {
                ci.CustomerId = Convert.ToInt32(dr["customerid"]);
            }

            if (!(dr["Salesperson1id"] is DBNull))
            {
                // This direct cast only succeeds when the column holds a boxed int; any other type
                // throws InvalidCastException. When the value is DBNull, EmployeeId stays at -1.
                ci.EmployeeId = (int)dr["Salesperson1id"];
            }

            // The constructor has already trimmed the last name and turned DBNull into "". Unlike
            // the buyer fields, the description fallback is not trimmed.
            if (ci._lastName == null || ci._lastName == "")
                ci._lastName = Convert.ToString(dr["description"]);
            return ci;
        }



        /// <summary>
        /// A value of -1 means no id came from the row.
        /// </summary>
        int _customerId = -1;
        int _trueDealerId;
        string _dealerId;
        /// <summary>
        /// Starts as an empty array, so Vins never returns null and AddVin always has something to
        /// copy.
        /// </summary>
        string[] _vins = new string[0]; // the set of VINs that this customer has bought
        int _employeeId = -1;

        string _firstName;
        string _middleInitial;
        string _lastName;
        string _address;
        string _city;
        string _state;
        string _zipCode;
        string _phoneNumber;

        string _emailAddress = "";

        ComponentWeights _weights;

        /// <summary>
        /// Default constructor
        /// </summary>
        public CustomerInfo()
        {
        }

        /// <summary>
        /// Construct a customer info from raw data
        /// </summary>
        public CustomerInfo(string DealerId, Object FirstName, Object MiddleInitial, Object LastName, Object Address,
            Object City, Object State, Object ZipCode, Object PhoneNumber)
        {
            _dealerId = DealerId;
            // Each argument follows the same rule: DBNull becomes "", and anything else becomes
            // its trimmed string. For example, "  Smith " becomes "Smith".
            _firstName = FirstName is DBNull ? "" : FirstName.ToString().Trim();
            _middleInitial = MiddleInitial is DBNull ? "" : MiddleInitial.ToString().Trim();
            _lastName = LastName is DBNull ? "" : LastName.ToString().Trim();
            _address = Address is DBNull ? "" : Address.ToString().Trim();
            _city = City is DBNull ? "" : City.ToString().Trim();
            _state = State is DBNull ? "" : State.ToString().Trim();
            _zipCode = ZipCode is DBNull ? "" : ZipCode.ToString().Trim();
            _phoneNumber = PhoneNumber is DBNull ? "" : PhoneNumber.ToString().Trim();
        }

        /// <summary>
        /// Fills the array of VINs for this customer
        /// </summary>
        public void GetVinsFromDatabase(SqlConnection conn)
        {
            // Collects VINs from service vehicles joined to new vehicles, plus VINs from
            // purchases. UNION removes duplicates between the two sources.
            SqlDataAdapter da = new SqlDataAdapter(
@"
select distinct VIN
FROM servicevehicles sv, newvehicles nv
where sv.vehicleid = nv.vehicleid
and customerid = @customerid
UNION
SELECT DISTINCT VIN FROM purchases WHERE customerid = @customerid
", conn);
            // Uses the current _customerId. If it is still -1, the query runs with -1.
            da.SelectCommand.Parameters.Add(new SqlParameter("@customerid", _customerId));

            DataTable dt = new DataTable();
            // Fill opens a closed connection itself and closes it again afterwards.
            da.Fill(dt);

            // Results are appended rather than replacing the list, so calling this twice lists
            // every VIN twice.
            foreach (DataRow row in dt.Rows)
            {
                AddVin(row["VIN"].ToString());
            }
        }

        public int CustomerId
        {
            get { return _customerId; }
            set { _customerId = value; }
        }
 
        public int TrueDealerId
        {
            get { return _trueDealerId; }
            set { _trueDealerId = value; }
        }

        public string DealerId
        {
            get { return _dealerId; }
            set { _dealerId = value; }
        }

        /// <summary>
        /// Get the vins this customer has bought
        /// </summary>
        public string[] Vins
        {
            // Returns the internal array itself, so writing to its elements changes this
            // customer's list. The reference is replaced on each AddVin call.
            get
            {
                return _vins;
            }
        }

        /// <summary>
        /// Add a VIN to the list of VINs
        /// </summary>
        public void AddVin(string vin)
        {
            // Each call allocates a new array one longer than the old one and copies the old
            // contents across. For example, with 3 VINs it makes a length-4 array, copies indexes
            // 0–2 and puts the new VIN at index 3. Duplicates are not checked.
            string[] newVins = new string[_vins.Length + 1];
            Array.Copy(_vins, 0, newVins, 0, _vins.Length);
            newVins[newVins.Length - 1] = vin;
            _vins = newVins;
        }

        public string FirstName
        {
            get { return _firstName; }
            set { _firstName = value; }
        }

        public string MiddielInitial
        {
            get { return _middleInitial; }
            set { _middleInitial = value; }
        }

        public string LastName
        {
            get { return _lastName; }
            set { _lastName = value; }
        }

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public string City
        {
            get { return _city; }
            set { _city = value; }
        }

        public string State
        {
            get { return _state; }
            set { _state = value; }
        }

        public string ZipCode
        {
            get { return _zipCode; }
            set { _zipCode = value; }
        }

        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set { _phoneNumber = value; }
        }

        /// <summary>
        /// Nothing in this class assigns it, so it is null until a caller sets it.
        /// </summary>
        public ComponentWeights Weights
        {
            get { return _weights; }
            set { _weights = value; }
        }

        public int EmployeeId
        {
            get { return _employeeId; }
            set { _employeeId = value; }
        }

        public string EmailAddress
        {
            get { return _emailAddress; }
            set { _emailAddress = value; }
        }
    }
}
