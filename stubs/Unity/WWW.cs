// Stand-in for Unity's WWW and WWWForm: a real HTTP GET, or form POST, run in the background.
// The setting WWW_HOST (environment), when set, replaces the host of every URL, port and path
// kept, so that the code's fixed address reaches this machine.
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public class WWW
	{
		public string text = "";
		public string error;
		volatile bool done;

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			// Unity's WWW posts its form at once; .NET would first wait for a "100 Continue".
			ServicePointManager.Expect100Continue = false;
			UriBuilder target = new UriBuilder(url);
			string host = Environment.GetEnvironmentVariable("WWW_HOST");
			if (!string.IsNullOrEmpty(host)) target.Host = host;
			ThreadPool.QueueUserWorkItem(delegate
			{
				try
				{
					using (WebClient client = new WebClient())
					{
						client.Encoding = Encoding.UTF8;
						if (form == null)
						{
							text = client.DownloadString(target.Uri);
						}
						else
						{
							client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
							text = client.UploadString(target.Uri, form.data.ToString());
						}
					}
				}
				catch (Exception e)
				{
					error = e.Message;
				}
				done = true;
			});
		}

		public bool isDone { get { return done; } }

		/// <summary>The texture stays blank.</summary>
		public void LoadImageIntoTexture(Texture2D texture)
		{
		}
	}

	public class WWWForm
	{
		internal StringBuilder data = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (data.Length > 0) data.Append('&');
			data.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value));
		}
	}
}
