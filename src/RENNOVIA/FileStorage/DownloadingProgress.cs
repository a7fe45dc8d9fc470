using System;
using System.Collections;
using System.Net;
using RESTClient;
using UnityEngine;

namespace RENNOVIA.FileStorage
{
	/// <summary>
	/// Download of one bundle with a number of attempts. OnComplited is raised after every attempt;
	/// a failed one is tried again while attempts are left.
	/// </summary>
	public class DownloadingProgress
	{
		public delegate void OnComplitedHandler(DownloadingProgress downloadingProgress);

		public event OnComplitedHandler OnComplited;

		public readonly BundleVersion bundleInfo;
		private readonly Func<RestRequest> _createRequest;

		/// <summary>
		/// Attempts left after the current one.
		/// </summary>
		public int Attempts { get; private set; }
		public HttpStatusCode responseCode { get; private set; }

		/// <summary>
		/// The loaded bundle; null while loading and after a failure.
		/// </summary>
		public AssetBundle result { get; private set; }

		public string name
		{
			get { return bundleInfo.Name; }
		}

		public DownloadingProgress(RestRequest request, BundleVersion bundleVersion, Func<RestRequest> createRequest, int attempts)
		{
			bundleInfo = bundleVersion;
			_createRequest = createRequest;
			Attempts = attempts;
			GlobalSingletonBehaviour<AppState>.instance.StartCoroutine(Download(request));
		}

		private IEnumerator Download(RestRequest request)
		{
			while (request != null)
			{
				Attempts--;
				yield return request.Send();
				responseCode = request.responseCode;
				result = request.assetBundle;
				if (OnComplited != null)
				{
					OnComplited(this);
				}
				if (responseCode == HttpStatusCode.OK || Attempts <= 0)
				{
					yield break;
				}
				request = _createRequest();
			}
		}
	}
}
