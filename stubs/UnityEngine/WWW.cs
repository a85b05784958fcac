// Stand-in for UnityEngine.WWW and WWWForm: real file:// reads and real HTTP, done in the background.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal MultipartFormDataContent content = new MultipartFormDataContent();
		public void AddField(string field, string value) { content.Add(new StringContent(value), field); }
		public void AddBinaryData(string field, byte[] contents) { AddBinaryData(field, contents, field + ".dat"); }
		public void AddBinaryData(string field, byte[] contents, string fileName) { AddBinaryData(field, contents, fileName, "application/octet-stream"); }
		public void AddBinaryData(string field, byte[] contents, string fileName, string mimeType)
		{
			ByteArrayContent part = new ByteArrayContent(contents);
			part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mimeType);
			content.Add(part, field, fileName);
		}
	}

	public class WWW : IDisposable
	{
		static HttpClient client = new HttpClient();
		public readonly string url;
		public string error;
		public byte[] bytes = new byte[0];
		volatile bool finished;
		Task task;

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			task = Task.Run(() => Fetch(form == null ? null : form.content));
		}
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		/// <summary>
		/// The headers argument is ignored in this stub, unlike Unity, which sends the headers with
		/// the request.
		/// </summary>
		public WWW(string url, byte[] postData, Hashtable headers)
		{
			this.url = url;
			task = Task.Run(() => Fetch(postData == null ? null : new ByteArrayContent(postData)));
		}

		void Fetch(HttpContent post)
		{
			try
			{
				if (url.StartsWith("file://"))
				{
					bytes = File.ReadAllBytes(url.Substring(7));
				}
				else
				{
					HttpResponseMessage response = post == null ? client.GetAsync(url).Result : client.PostAsync(url, post).Result;
					bytes = response.Content.ReadAsByteArrayAsync().Result;
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = (e is AggregateException ? e.InnerException : e).Message;
			}
			finished = true;
		}

		public bool isDone { get { return finished; } }
		/// <summary>
		/// Progress goes straight from 0 to 1 in this stub, unlike Unity, which reports the
		/// fraction downloaded so far.
		/// </summary>
		public float progress { get { return finished ? 1f : 0f; } }
		public float uploadProgress { get { return finished ? 1f : 0f; } }
		public string text { get { return finished ? System.Text.Encoding.UTF8.GetString(bytes) : ""; } }
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				if (finished) t.LoadImage(bytes);
				t.name = url;
				return t;
			}
		}
		public Texture2D textureNonReadable { get { return texture; } }
		// As Unity's: a space becomes a plus sign.
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
		/// <summary>
		/// Dispose does nothing in this stub, unlike Unity, where it aborts a running download.
		/// </summary>
		public void Dispose() { }
		// Lets tests and the host wait without a frame loop.
		public bool Wait(int milliseconds) { return task.Wait(milliseconds); }
	}
}
