// Part of the stand-in for the Unity engine (UnityEngine): form data for a WWW POST.
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		readonly List<(string name, byte[] data, string file, string mime)> files = new List<(string, byte[], string, string)>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
		{
			files.Add((fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
		}

		// Url-encoded without binary data, multipart with it (as Unity does).
		internal HttpContent ToContent()
		{
			if (files.Count == 0) return new FormUrlEncodedContent(fields);
			MultipartFormDataContent m = new MultipartFormDataContent();
			foreach (KeyValuePair<string, string> f in fields) m.Add(new StringContent(f.Value), f.Key);
			foreach (var f in files)
			{
				ByteArrayContent c = new ByteArrayContent(f.data);
				c.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(f.mime);
				m.Add(c, f.name, f.file);
			}
			return m;
		}
	}
}
