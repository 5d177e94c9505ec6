// Stand-in for the Unity engine: WWW does a real HTTP(S) or file:// GET, synchronously in its constructor.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		byte[] data = new byte[0];

		public WWW(string url)
		{
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile) data = File.ReadAllBytes(uri.LocalPath);
				else
					using (HttpResponseMessage res = client.Send(new HttpRequestMessage(HttpMethod.Get, uri)))
					{
						if (res.IsSuccessStatusCode) data = res.Content.ReadAsByteArrayAsync().Result;
						else error = (int)res.StatusCode + " " + res.ReasonPhrase;
					}
			}
			catch (Exception e) { error = (e.InnerException ?? e).Message; }
		}

		/// <summary>
		/// Always true because the constructor blocks until done; Unity's WWW downloads
		/// asynchronously, so isDone starts false.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1; } }
		public string error { get; private set; }
		public byte[] bytes { get { return data; } }
		public string text { get { return new StreamReader(new MemoryStream(data), Encoding.UTF8).ReadToEnd(); } }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }
	}
}
