/*
 * Holds one person's name as given, together with its first name, middle initial, last name and
 * suffix. No parsing happens here; every value is stored and returned exactly as set. Either
 * create an empty instance and fill it through the setters, or pass all five parts to the
 * constructor at once.
 */
namespace GalmeLix
{
	/// <summary>
	/// Summary description for ParsedOutName.
	/// </summary>
	public class ParsedOutName
	{
		private string _originalName;
		private string _firstName;
		private string _middleInitial;
		private string _lastName;
		private string _suffix;

		public string OriginalName
		{
			get{return _originalName;}
			set{_originalName = value;}
		}

		public string FirstName
		{
			get{return _firstName;}
			set{_firstName = value;}
		}

		public string MiddleInitial
		{
			get{return _middleInitial;}
			set{_middleInitial = value;}
		}

		public string LastName
		{
			get{return _lastName;}
			set{_lastName = value;}
		}

		public string Suffix
		{
			get{return _suffix;}
			set{_suffix = value;}
		}

        /// <summary>
        /// Leaves every field null until a setter or the other constructor fills it.
        /// </summary>
        public ParsedOutName()
        {
        }

        /// <summary>
        /// Parameterized Constructor
        /// </summary>
        public ParsedOutName( string OriginalName,
                               string FirstName,
                               string MiddleInitial,
                               string LastName,
                               string Suffix )
        {
            // All five arguments are strings, so swapping two at a call site still compiles; only
            // this positional order keeps each value in its matching field.
            this._originalName = OriginalName;
            this._firstName = FirstName;
            this._middleInitial = MiddleInitial;
            this._lastName = LastName;
            this._suffix = Suffix;
        }
	}
}
