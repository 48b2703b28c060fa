// Stand-in for the Unity engine (not Unity's code): WWW runs one real HTTP request asynchronously
// (GET, or POST of a WWWForm as application/x-www-form-urlencoded) through HttpWebRequest, so the default
// proxy (http_proxy under Mono) applies; user:password@ in the URL goes out as Basic credentials.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
	public class WWW
	{
		readonly string address;
		string body;
		string failure;
		volatile bool done; // written last, so data and error are complete once it reads true
		readonly int sentInFrame = Host.frame;

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			address = url;
			try
			{
				Send(form);
			}
			catch (Exception e)
			{
				failure = e.Message;
				done = true;
			}
		}

		// As in the engine, a request is never done in the frame that sent it.
		public bool isDone { get { return done && Host.frame > sentInFrame; } }

		// null on a 2xx answer, else "NNN Reason" or the failure message.
		public string error { get { return failure; } }

		// The answer's text, also on an error status.
		public string data { get { return body; } }

		public string url { get { return address; } }

		// Asynchronous calls only: Mono's blocking GetResponse waits on its thread pool, which grows slowly,
		// so a few requests at once would stall for seconds.
		void Send(WWWForm form)
		{
			Uri uri = new Uri(address);
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri.GetComponents(UriComponents.HttpRequestUrl, UriFormat.UriEscaped));
			if (uri.UserInfo.Length > 0)
				request.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(Uri.UnescapeDataString(uri.UserInfo)));
			if (form == null)
			{
				request.BeginGetResponse(Answered, request);
				return;
			}
			byte[] content = Encoding.UTF8.GetBytes(form.Encoded);
			request.Method = "POST";
			request.ContentType = "application/x-www-form-urlencoded";
			request.ContentLength = content.Length;
			request.BeginGetRequestStream(result =>
			{
				try
				{
					using (Stream stream = request.EndGetRequestStream(result))
						stream.Write(content, 0, content.Length);
					request.BeginGetResponse(Answered, request);
				}
				catch (Exception e)
				{
					failure = e.Message;
					done = true;
				}
			}, null);
		}

		void Answered(IAsyncResult result)
		{
			HttpWebRequest request = (HttpWebRequest)result.AsyncState;
			try
			{
				HttpWebResponse response;
				try
				{
					response = (HttpWebResponse)request.EndGetResponse(result);
				}
				catch (WebException e)
				{
					if (e.Response == null) throw;
					response = (HttpWebResponse)e.Response;
				}
				using (response)
				{
					using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
						body = reader.ReadToEnd();
					int status = (int)response.StatusCode;
					if (status < 200 || status > 299)
						failure = status + " " + response.StatusDescription;
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
			done = true;
		}

		// Form-url escaping of the UTF-8 bytes: letters, digits and -_.* stay, space becomes +, the rest %XX.
		public static string EscapeURL(string s)
		{
			StringBuilder escaped = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(s))
			{
				if ((b >= 'a' && b <= 'z') || (b >= 'A' && b <= 'Z') || (b >= '0' && b <= '9') || b == '-' || b == '_' || b == '.' || b == '*')
					escaped.Append((char)b);
				else if (b == ' ')
					escaped.Append('+');
				else
					escaped.Append('%').Append(b.ToString("X2"));
			}
			return escaped.ToString();
		}

		public static string UnEscapeURL(string s)
		{
			return Uri.UnescapeDataString(s.Replace('+', ' '));
		}
	}
}
