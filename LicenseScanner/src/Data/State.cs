/*
 * A state's abbreviation and name; CustomerEntry displays Abbreviation and sends it as the state
 * text.
 */
namespace LicenseScanner.Data
{
	/// <summary>
	/// Summary description for State.
	/// </summary>
	public class State
	{
		private string _abbreviation;
		private string _name;
		public State()
		{
		}
		public string Abbreviation
		{
			get{ return _abbreviation; }
			set{ _abbreviation = value; }
		}
		public string Name
		{
			get{ return _name; }
			set{ _name = value; }
		}
	}
}
