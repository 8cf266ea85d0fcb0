/*
 * An employee id with a display name; CustomerEntry lists people by Name and uploads EmployeeId.
 */
namespace LicenseScanner.Data
{
	/// <summary>
	/// Summary description for SalesPerson.
	/// </summary>
	public class SalesPerson
	{
		private int _employeeId;
		private string _name;
		public SalesPerson()
		{
		}
		public int EmployeeId
		{
			get{ return _employeeId; }
			set{ _employeeId = value; }
		}
		public string Name
		{
			get{ return _name; }
			set{ _name = value; }
		}
	}
}
