/*
 * Demonstrates the shell API once the scene starts. If the bundle catalog is already filled it
 * lists it at once; otherwise it waits for ShellManager.OnUpdated. When connected, it requests
 * every bundle with three attempts and logs the asset names of each bundle that loads.
 */
using UnityEngine;
using RENNOVIA.Services.Shell;
using RENNOVIA.FileStorage;
using RENNOVIA.Services;
using Debug = RENNOVIA.Services.Shell.Debug;

public class Tester : MonoBehaviour
{
	
	// Use this for initialization
	void Start()
	{
		// 0. Init proccess was started

		if(ShellManager.All != null && ShellManager.All.Count > 0)
		{
			// The Config file was initialized
			ListAllBundles();
		}
		else
		{
			// The Config file was not initialized.
			Debug.Log("Bundle information was not loaded.");
			// Listen when it will be initialized.
			ShellManager.OnUpdated += ListAllBundles;
		}
	}

	/// <summary>
	/// The event is static, so without this a destroyed Tester would stay referenced and keep
	/// receiving calls.
	/// </summary>
	void OnDestroy()
	{
		ShellManager.OnUpdated -= ListAllBundles;
	}

	/// <summary>
	/// Runs on every config update while subscribed, and each run logs the lists and requests every
	/// bundle again.
	/// </summary>
	private void ListAllBundles()
	{
		string str = "Data was updated! All AssetBundles:";
		foreach(BundleInfo bi in ShellManager.All)
		{
			str += "\n   " + bi.ToDebugStr(true);
		}
		Debug.Log(str);

		str = "Cached AssetBundles:";
		str += "\nThis bundles are downloaded and saved on device memory.";
		str += "\nThis bundles can be loaded very fast.";
		foreach(BundleInfo bi in ShellManager.Downloaded)
		{
			str += "\n   " + bi.ToDebugStr(true);
		}
		Debug.Log(str);

		str = "Not cached AssetBundles:";
		str += "\nThis bundles is not downloaded. Loading will start from web.";
		foreach(BundleInfo bi in ShellManager.NotDownloaded)
		{
			str += "\n   " + bi.ToDebugStr(true);
		}
		Debug.Log(str);

		str = "New AssetBundles:";
		str += "\nThis bundles is not downloaded at all or appears after config update.";
		if(ShellManager.New != null)
		{
			foreach(BundleInfo bi in ShellManager.New)
			{
				str += "\n   " + bi.ToDebugStr(true);
			}
		}
		Debug.Log(str);

		str = "Before loading bundles you can check internet connection.";
		// Reflects the last periodic check, so it can be stale by several seconds and is false
		// before the first check ends.
		if(! ConnectionChecker.isConnected)
		{
			str += "\n Now connection if off. Turn it ON for testing.";
			Debug.Log(str);
			return;
		}
		else
		{
			str += "\n Now connection if on.";
			Debug.Log(str);
		}

		str = "Start loading bundles:";
		str += "\nFor examle loading all bundles.";
		Debug.Log(str);

		DownloadingProgress dp;
		foreach(BundleInfo bi in ShellManager.All)
		{
			// Returns null for bundles missing from the catalog or without a version entry in the
			// config.
			dp = ShellManager.DownloadBundle(bi, 3);

			if(dp == null)
			{
				str = "Error in DownloadBundle!";
				str += "\nPosible reason: try to load not existed bundle.";
				str += "\nIf bundle exist in config you will get DownloadingProgress.";
				Debug.Log(str);
				continue;
			}

			// Runs alongside ShellManager's own completion handler, which updates the lists.
			dp.OnComplited += OnBundleDownloaded;
		}
	}

	private void OnBundleDownloaded(DownloadingProgress downloadingProgress)
	{
		string str = string.Empty;
		// result is null when the download or load failed, so the name and response code are
		// logged instead.
		if(downloadingProgress.result != null)
		{
			str = "Bundle Name: \"" + downloadingProgress.result.name + "\" is dowloaded. It contains next Assets:";
			foreach (string fileName in downloadingProgress.result.GetAllAssetNames())
			{
				str += "\n   " + fileName;
			}
			Debug.Log(str, "\n");
		}
		else
		{
			Debug.Log("Bandle \"", downloadingProgress.name, "\" was not loaded. Response code: ", downloadingProgress.responseCode);
		}
	}
}
