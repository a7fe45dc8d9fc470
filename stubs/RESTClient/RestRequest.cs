// Stand-in for the REST client (RESTClient.RestRequest): one GET request through .NET's HttpClient,
// which honours the process's proxy setting. Run it as a coroutine: it answers in the frame after
// it was sent; an asset-bundle request checks
// the CRC, loads the bundle and keeps its version in the engine's cache.
using System;
using System.Collections;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace RESTClient
{
	public class RestRequest
	{
		public readonly string url;
		readonly bool _isBundle;
		readonly Hash128 _hash;
		readonly uint _crc;
		Task<HttpResponseMessage> _task;

		public bool isDone { get; private set; }
		public HttpStatusCode responseCode { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public string text { get { return bytes == null ? null : System.Text.Encoding.UTF8.GetString(bytes); } }
		public AssetBundle assetBundle { get; private set; }

		public RestRequest(string url) { this.url = url; }
		RestRequest(string url, Hash128 hash, uint crc) : this(url) { _isBundle = true; _hash = hash; _crc = crc; }

		public static RestRequest GetAssetBundle(string url, Hash128 hash, uint crc) { return new RestRequest(url, hash, crc); }

		/// <summary>Sends the request and waits, frame by frame, for the answer.</summary>
		public IEnumerator Send()
		{
			HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
			_task = client.GetAsync(url);
			yield return null;
			try
			{
				// The answer is awaited within the next frame, so a stepped clock sees it arrive in
				// a fixed frame.
				_task.Wait();
				HttpResponseMessage response = _task.Result;
				responseCode = response.StatusCode;
				bytes = response.Content.ReadAsByteArrayAsync().Result;
				if (!response.IsSuccessStatusCode) error = "HTTP " + (int)response.StatusCode;
				else if (_isBundle) LoadBundle();
			}
			catch (Exception e)
			{
				responseCode = 0;
				error = (e.InnerException ?? e).Message;
			}
			client.Dispose();
			isDone = true;
		}

		void LoadBundle()
		{
			if (_crc != 0 && Crc32(bytes) != _crc)
			{
				error = "CRC mismatch";
				responseCode = HttpStatusCode.UnprocessableEntity;
				return;
			}
			assetBundle = AssetBundle.LoadFromMemory(bytes);
			assetBundle.name = url.Substring(url.LastIndexOf('/') + 1);
			if (_hash.isValid) Caching.MarkCached(assetBundle.name, _hash);
		}

		/// <summary>CRC-32 (IEEE) of the data.</summary>
		public static uint Crc32(byte[] data)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in data)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return ~crc;
		}
	}
}
