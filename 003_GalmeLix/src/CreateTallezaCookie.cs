using System;
using System.IO;
using System.Net;
using System.Web;

namespace GalmeLix
{
	public class CreateTallezaCookie
	{
		private CreateTallezaCookie()
		{

		}

		public static CookieContainer CreateCookie(string Server, string DealerId, string Username, string Password)
		{
			string wrUrl = @"{0}/signin/signin.aspx?txtusername={1}&txtpassword={2}&txtdealerid={3}";
			wrUrl = string.Format(wrUrl, Server, HttpUtility.UrlEncode(Username), HttpUtility.UrlEncode(Password), HttpUtility.UrlEncode(DealerId));
			HttpWebRequest Request = (HttpWebRequest)WebRequest.Create(wrUrl);

			//new cookie container
			CookieContainer myContainer = new CookieContainer();

			// assign the cookie container
			Request.CookieContainer = myContainer;

			HttpWebResponse Response = (HttpWebResponse)Request.GetResponse();
    
			Stream ReceiveStream = Response.GetResponseStream();
			if (Response.ContentLength != -1)
			{
				byte[] bytes = new Byte[Response.ContentLength];
				ReceiveStream.Read(bytes, 0, bytes.Length);
			}
			Response.Close();
				return myContainer;
		}
	}
}
