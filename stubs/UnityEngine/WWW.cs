// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm, a real HTTP GET or form POST in the background.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	/// <summary>
	/// The request runs on a background thread that sets done last, so until then the other
	/// properties read as unfinished. progress jumps from 0 to 1 with no steps, unlike Unity's
	/// partial progress, and Dispose does nothing.
	/// </summary>
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? "")).ToArray())); }
		}
	}

	public class WWW : IDisposable
	{
		volatile bool done;
		byte[] body;
		string mError;
		public string url { get; private set; }

		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form.data) { }
		public WWW(string url, byte[] postData)
		{
			this.url = url;
			new Thread(delegate()
			{
				try
				{
					var request = (HttpWebRequest)WebRequest.Create(url);
					request.Timeout = 30000;
					if (postData != null)
					{
						request.Method = "POST";
						request.ContentType = "application/x-www-form-urlencoded";
						using (Stream s = request.GetRequestStream()) s.Write(postData, 0, postData.Length);
					}
					using (var response = (HttpWebResponse)request.GetResponse()) body = Read(response);
				}
				catch (WebException e)
				{
					var response = e.Response as HttpWebResponse;
					mError = response != null ? (int)response.StatusCode + " " + response.StatusDescription : e.Message;
					if (response != null) body = Read(response);
				}
				catch (Exception e) { mError = e.Message; }
				done = true;
			}) { IsBackground = true }.Start();
		}
		static byte[] Read(WebResponse response)
		{
			using (Stream s = response.GetResponseStream())
			using (var m = new MemoryStream()) { s.CopyTo(m); return m.ToArray(); }
		}

		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : 0f; } }
		public string error { get { return done ? mError : null; } }
		public byte[] bytes { get { return done && body != null ? body : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		/// <summary>No image decoder: a texture the size the body's image header gives for PNG, else 8 x 8 blank.</summary>
		public Texture2D texture
		{
			get
			{
				byte[] b = bytes;
				bool png = b.Length > 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
				return png ? new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]) : new Texture2D(8, 8);
			}
		}
		public void Dispose() { }
	}
}
