/*
 * Pairs a title's numeric id with its description; the private parameterless constructor means
 * code outside the class must supply both values.
 */
namespace LicenseScanner.Data
{
	/// <summary>
	/// Summary description for Title.
	/// </summary>
	public class Title
	{
		private int _titleId;
		private string _description;
		public int TitleId
		{
			get { return _titleId; }
			set { _titleId = value; }
		}
		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}
		private Title()
		{
		}
		public Title( int TitleId, string Description )
		{
			this._titleId = TitleId;
			this._description = Description;
		}
	}
}
