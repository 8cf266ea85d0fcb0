/*
 * Carries a dealer id, user name and password as plain strings, all null until set.
 */
namespace LicenseScanner.Data
{
	/// <summary>
	/// Summary description for LoginInfo.
	/// </summary>
	public class LoginInfo
	{
		private string _dealerId;
		private string _userName;
		private string _password;
		public LoginInfo()
		{
		}
		public string DealerId
		{
			get{ return _dealerId; }
			set{ _dealerId = value; }
		}
		public string UserName
		{
			get{ return _userName; }
			set{ _userName = value; }
		}
		public string Password
		{
			get{ return _password; }
			set{ _password = value; }
		}
	}
}
