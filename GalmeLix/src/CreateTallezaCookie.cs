/*
 * Signs in by posting the username, password and dealer id as a URL-encoded form to the sign-in
 * page under the given server. It returns the cookie container filled by the response, for use in
 * later requests to the same server.
 */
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
			// The login is posted as a form, so the password is not part of the address.
			string wrUrl = @"{0}/signin/signin.aspx";
			string wrForm = string.Format("txtusername={0}&txtpassword={1}&txtdealerid={2}", HttpUtility.UrlEncode(Username), HttpUtility.UrlEncode(Password), HttpUtility.UrlEncode(DealerId));
			HttpWebRequest Request = (HttpWebRequest)WebRequest.Create(string.Format(wrUrl, Server));
			Request.Method = "POST";
			Request.ContentType = "application/x-www-form-urlencoded";

			//new cookie container
			CookieContainer myContainer = new CookieContainer();

			// assign the cookie container
			Request.CookieContainer = myContainer;

			byte[] form = System.Text.Encoding.ASCII.GetBytes(wrForm);
			Request.ContentLength = form.Length;
			using (Stream RequestStream = Request.GetRequestStream())
				RequestStream.Write(form, 0, form.Length);

			// GetResponse throws a WebException on an error status code, so the container is
			// returned only after a response that is not an error.
			HttpWebResponse Response = (HttpWebResponse)Request.GetResponse();
    
			Stream ReceiveStream = Response.GetResponseStream();
			// When the length is unknown (-1) the body is not read at all; only the cookies matter
			// to the caller.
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
