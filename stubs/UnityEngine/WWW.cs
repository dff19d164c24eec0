// Part of the stand-in for the Unity engine (UnityEngine): WWW does real HTTP through HttpClient.
// It is done when the reply is in, and never in the frame it was created in. A request for a host in Hosts goes to
// the address given for it (its path and query after it), while url stays as the game wrote it.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();

		/// <summary>Host to address (ending in '/'), e.g. graph.facebook.com to a stand-in's http://localhost:8888/graph/.</summary>
		public static readonly Dictionary<string, string> Hosts = new Dictionary<string, string>();

		/// <summary>Fills Hosts from a setting: host=address pairs separated by ';'.</summary>
		public static void MapHosts(string setting)
		{
			foreach (string pair in setting.Split(';', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] parts = pair.Split('=', 2);
				Hosts[parts[0].Trim()] = parts[1].Trim();
			}
		}

		readonly int createdFrame;
		readonly Task task;
		readonly bool wantsBundle;
		byte[] data;
		string failure;
		Texture2D tex;
		AssetBundle bundle;

		public string url { get; }

		public WWW(string url) : this(url, null, false) { }
		public WWW(string url, WWWForm form) : this(url, form, false) { }

		WWW(string url, WWWForm form, bool bundle)
		{
			this.url = url;
			wantsBundle = bundle;
			createdFrame = Time.frameCount;
			task = Fetch(form);
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url, null, true);

		async Task Fetch(WWWForm form)
		{
			try
			{
				Uri target = new Uri(url);
				string address;
				if (Hosts.TryGetValue(target.Host, out address))
				{
					target = new Uri(new Uri(address), target.PathAndQuery.TrimStart('/'));
				}
				HttpRequestMessage req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, target);
				if (form != null) req.Content = form.ToContent();
				using (HttpResponseMessage res = await client.SendAsync(req).ConfigureAwait(false))
				{
					data = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!res.IsSuccessStatusCode) failure = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				data = new byte[0];
				failure = e.InnerException != null ? e.Message + " " + e.InnerException.Message : e.Message;
			}
		}

		public bool isDone => task.IsCompleted && Time.frameCount > createdFrame;
		public string error => isDone ? failure : null;
		public byte[] bytes => isDone ? data : new byte[0];
		public string text => isDone ? System.Text.Encoding.UTF8.GetString(data) : "";

		// A blank texture, or the image itself when it is an 8-bit PNG.
		public Texture2D texture
		{
			get
			{
				if (tex == null) { tex = new Texture2D(2, 2); if (isDone && failure == null) tex.LoadImage(data); }
				return tex;
			}
		}

		// Bundles can't be read here: a downloaded one stands in with a blank main asset.
		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && wantsBundle && isDone && failure == null) bundle = new AssetBundle(System.IO.Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath));
				return bundle;
			}
		}

		public static string EscapeURL(string s) => System.Web.HttpUtility.UrlEncode(s);
	}

	public static class Caching
	{
		public static bool IsVersionCached(string url, int version) => false;
	}

	public class AssetBundle : Object
	{
		readonly string assetName;
		Object main;

		internal AssetBundle(string name) { assetName = name; }

		public Object mainAsset => main ?? (main = Resources.Placeholder(assetName, typeof(GameObject)));

		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
