/*
 * Holds one integer weight per compared customer field. Every weight starts at zero and changes
 * only through its property. GetTotalWeight adds all nine together.
 */
namespace GalmeLix.WeightedMerge
{
    /// <summary>
    /// This class represents the relative weights for each one of the customer comparison components
    /// The higher the weight, the more important each attribute is in determining 
    /// if two customers are "the same".
    /// 
    /// 
    /// </summary>
    public class ComponentWeights
    {
        /// <summary>
        /// All nine weights default to zero, so any field whose weight is never set adds nothing to
        /// GetTotalWeight.
        /// </summary>
        int _vin = 0;
        int _lastName = 0;
        int _firstName = 0;
        int _middleInitial = 0;
        int _address = 0;
        int _city = 0;
        int _state = 0;
        int _zipCode = 0;
        int _phoneNumber = 0;

        public ComponentWeights()
        {

        }

        public int Vin
        {
            get { return _vin; }
            set { _vin = value; }
        }

        public int LastName
        {
            get { return _lastName; }
            set { _lastName = value; }
        }

        public int FirstName
        {
            get { return _firstName; }
            set { _firstName = value; }
        }

        public int MiddieInitial
        {
            get { return _middleInitial; }
            set { _middleInitial = value; }
        }

        public int Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public int City
        {
            get { return _city; }
            set { _city = value; }
        }

        public int State
        {
            get { return _state; }
            set { _state = value; }
        }

        public int ZipCode
        {
            get { return _zipCode; }
            set { _zipCode = value; }
        }

        public int PhoneNumber
        {
            get { return _phoneNumber; }
            set { _phoneNumber = value; }
        }

        /// <summary>
        /// Adds all nine fields with no range check, so a negative weight lowers the total. For
        /// example, Vin 50 and LastName 20 with the rest left at zero gives 70.
        /// </summary>
        public int GetTotalWeight()
        {
            return _vin + _firstName + _middleInitial + _lastName + _address 
                + _city + _state + _zipCode + _phoneNumber;
        }

    }
}
