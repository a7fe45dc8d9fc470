/*
 * Keeps a static flag saying whether an HTTP request to a fixed address currently succeeds. Init
 * starts one endless coroutine on the AppState singleton. Each pass checks Unity's reachability,
 * sends the request asynchronously and polls it every frame. It maps the outcome to true or false
 * through SetConnection, then waits before the next pass.
 */
using System;
using System.Collections;
using System.Net;
using UnityEngine;
using RENNOVIA.Services.Shell;
using Debug = UnityEngine.Debug;

namespace RENNOVIA.Services
{
	public static class ConnectionChecker
	{
		/// <summary>
		/// Stays at its default false until the first pass finishes, so reading it right after Init
		/// reports no connection.
		/// </summary>
		public static bool isConnected { get; private set; }

		/// <summary>
		/// Makes Init start only one polling loop, however often it is called.
		/// </summary>
		private static bool _isInited = false;

		public static void Init()
		{
			if (_isInited == false)
			{
				_isInited = true;
				// The loop runs on this behaviour, so destroying or deactivating its GameObject
				// stops polling and freezes isConnected at its last value.
				AppState appState = GlobalSingletonBehaviour<AppState>.instance;

				appState.StartCoroutine(checkInternetConnection(SetConnection, 5.0f)); // WaitForSeconds in seconds
			}
		}

		private static void SetConnection(bool value)
		{
			isConnected = value;
		}

		private static IEnumerator checkInternetConnection(Action<bool> action, float delay)
		{
			while(true)
			{
				if(Debug.isDebugBuild == true)
					Debug.Log("Check connection response...".AddTime());

				// When no network interface is available, the request is skipped and false is
				// reported at once.
				if(Application.internetReachability != NetworkReachability.NotReachable)
				{
					// The answer is awaited frame by frame, so a slow server does not stop the game.
					HttpWebRequest request = WebRequest.Create("http://www.microsoft.com") as HttpWebRequest;
					request.Credentials = CredentialCache.DefaultNetworkCredentials;
					IAsyncResult pending = request.BeginGetResponse(null, null);
					while(!pending.IsCompleted)
						yield return null;
					// EndGetResponse throws on network failure and usually on 4xx/5xx replies, so
					// those cases reach the catch and report false.
					try
					{
						HttpWebResponse response = (HttpWebResponse)request.EndGetResponse(pending);

						if(Debug.isDebugBuild == true)
							Debug.Log("Connection response code: " + response.StatusCode);

						// Status 200 through 399 counts as connected, so 204 gives true while 500
						// gives false.
						if(((int)response.StatusCode >= 200 && (int)response.StatusCode < 400))
						{
							action(true);
						}
						else
						{
							action(false);
						}
					}
					catch (Exception ex)
					{
						action(false);
						
						if(Debug.isDebugBuild == true)
							Debug.Log("Connection response code: exeption: " + ex.Message);
					}
				}
				else
				{
					action(false);
					
					if(Debug.isDebugBuild == true)
						Debug.Log("Connection response code: NotReachable");
				}

				// The pause follows every outcome, so isConnected can lag the real state by up to
				// delay seconds plus the request time.
				yield return new WaitForSeconds(delay);
			}
		}
		
	}
}
