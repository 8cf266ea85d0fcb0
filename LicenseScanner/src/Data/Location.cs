/*
 * Holds a location's numeric id and name as a plain mutable pair, set through the properties or
 * the two-argument constructor.
 */
namespace LicenseScanner.Data
{
	/// <summary>
	/// Summary description for Location.
	/// </summary>
	public class Location
	{
		private int _id;
		private string _name;
		public Location()
		{
		}
		public int Id
		{
			get{ return _id; }
			set{ _id = value; }
		}
		public string Name
		{
			get{ return _name; }
			set{ _name = value; }
		}
		public Location( int Id, string Name )
		{
			_id = Id;
			_name = Name;
		}
	}
}
