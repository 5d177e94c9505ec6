// Stand-in for the Unity engine: WWW does a real HTTP(S) or file:// request, synchronously in its constructor.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data { get { return new FormUrlEncodedContent(fields).ReadAsByteArrayAsync().Result; } }
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		byte[] data = new byte[0];

		public WWW(string url) : this(url, (HttpContent)null) { }
		public WWW(string url, WWWForm form) : this(url, new FormUrlEncodedContent(form.fields)) { }
		public WWW(string url, byte[] postData) : this(url, new ByteArrayContent(postData)) { }
		WWW(string url, HttpContent post)
		{
			this.url = url;
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile) data = File.ReadAllBytes(uri.LocalPath);
				else
				{
					HttpRequestMessage req = new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, uri) { Content = post };
					using (HttpResponseMessage res = client.Send(req))
					{
						if (res.IsSuccessStatusCode) data = res.Content.ReadAsByteArrayAsync().Result;
						else error = (int)res.StatusCode + " " + res.ReasonPhrase;
					}
				}
			}
			catch (Exception e) { error = (e.InnerException ?? e).Message; }
		}

		public string url { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1; } }
		public float uploadProgress { get { return 1; } }
		public string error { get; private set; }
		public byte[] bytes { get { return data; } }
		public string text { get { return new StreamReader(new MemoryStream(data), Encoding.UTF8).ReadToEnd(); } }
		public Texture2D texture { get { Texture2D t = new Texture2D(1, 1); t.LoadImage(data); return t; } }
		public AssetBundle assetBundle { get { return AssetBundle.CreateFromMemoryImmediate(data); } }
		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(data); }
		public void Dispose() { }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }
	}
}
