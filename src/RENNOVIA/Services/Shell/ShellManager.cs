/*
 * Keeps a static catalog of downloadable asset bundles and sorts it by cache state. Init
 * subscribes to config updates before starting the settings and config managers. Each config
 * update rebuilds All, Downloaded and NotDownloaded from Unity's cache, clears cached copies of
 * bundles that vanished from the config, updates the persisted New list, and then raises
 * OnUpdated. DownloadBundle hands out a DownloadingProgress, and a successful download moves the
 * bundle into Downloaded.
 */
using System.Collections.Generic;
using System.Text;
using RENNOVIA.FileStorage;
using UnityEngine;
using RENNOVIA.Services;
using RESTClient;

namespace RENNOVIA.Services.Shell
{
	public static class ShellManager
	{
		public delegate void OnUpdatedContainer();

		private static readonly string L_ALL = "SM_L_A";
		private static readonly string L_DOWNLOADED = "SM_L_D";
		private static readonly string L_NOTDOWNLOADED = "SM_L_ND";
		private static readonly string L_NEW = "SM_L_N";

		/// <summary>
		/// All four lists are null until the first config update. Each update replaces All,
		/// Downloaded and NotDownloaded with new instances, so references held from earlier become
		/// stale.
		/// </summary>
		public static List<BundleInfo> All { get; private set; }
		public static List<BundleInfo> Downloaded { get; private set; }
		public static List<BundleInfo> NotDownloaded { get; private set; }
		public static List<BundleInfo> New { get; private set; }

		private static MgLocalPrefs localPrefs;

		private static bool isInited = false;

		public static event OnUpdatedContainer OnUpdated;

		/// <summary>
		/// Subscribing before ConfigManager.Init ensures an update raised during that call is not
		/// missed.
		/// </summary>
		public static void Init()
		{
			if(!isInited)
				isInited = true;
			else
				return;

			Debug.Log("ShellManager: Init: Start initialization...");
			
			localPrefs = MgLocalPrefs.instance;

			ConfigManager.OnUpdated += OnConfigUpdated;

			RemoteSettingsManager.Init();
			ConfigManager.Init();
		}

		/// <summary>
		/// Requires at least one config update first, because All is null before then and Find
		/// would throw. The request factory and attempts are passed on to DownloadingProgress
		/// together.
		/// </summary>
		public static DownloadingProgress DownloadBundle(BundleInfo bundleInfo, int attempts = 1)
		{
			// Return null if not corret BundleInfo
			if (bundleInfo == null || string.IsNullOrEmpty(bundleInfo.Name))
				return null;

			// Matches by Equals, so a caller's own copy of a BundleInfo resolves to the catalog
			// entry.
			BundleInfo bi = All.Find(x => x.Equals(bundleInfo));
			
			if(bi != null)
			{
				BundleVersion bv = ConfigManager.bundleVersions.Find(bi);

				if(bv != null)
				{
					string path = PathUtil.GetBundlePath(bi);

					// The closure captures path, hash and CRC, so every call builds a request for
					// the same bundle version.
					System.Func<RestRequest> createRestRequest = () => { return CreateRestRequest(path, Hash128.Parse(bv.Hash), bv.CRC); };

					RestRequest rr = createRestRequest();

					if(rr != null)
					{
						Debug.Log("ShellManager: DownloadingProgress: Start loading bundle ", bv.ToDebugStr(true));
						
						DownloadingProgress dp = new DownloadingProgress(rr, bv, createRestRequest, attempts);
						dp.OnComplited += OnBundleDownloaded;
						return dp;
					}
					else
					{
						Debug.Log("ShellManager: DownloadingProgress: Can't create request for bundle: ", bundleInfo.ToDebugStr(true));
						return null;
					}
				}
			}
			Debug.Log("ShellManager: DownloadingProgress: Can't find bundle: ", bundleInfo.ToDebugStr(true));
			return null;
		}

		
		private static RestRequest CreateRestRequest(string path, Hash128 hash128, uint crc)
		{
			return FileLoader.GetAssetBundleRequest(FileLoader.LoadSet.SHELL, path, hash128, crc);
		}

		private static void OnBundleDownloaded(DownloadingProgress downloadingProgress)
		{
			// A failure with attempts still left is not final and is ignored here. For example,
			// Attempts 2 with a 404 returns, while Attempts 0 with a 404 logs the error below.
			if(downloadingProgress.Attempts > 0 && downloadingProgress.responseCode != System.Net.HttpStatusCode.OK)
			{
				Debug.Log("ShellManager: OnBundleDownloaded: Downloading bundle is failded. ", downloadingProgress.bundleInfo.ToDebugStr(), "  Attempts left:", downloadingProgress.Attempts);
				return;
			}
			
			BundleInfo bi = downloadingProgress.bundleInfo;
			
			if(downloadingProgress.responseCode == System.Net.HttpStatusCode.OK)
			{
				Downloaded.Add(bi);
				NotDownloaded.Remove(bi);
				New.Remove(bi);
				// Only New is persisted, because Downloaded and NotDownloaded are rebuilt from the
				// cache on every config update.
				SaveBundleInfoList(New, L_NEW);

				Debug.Log("ShellManager: OnBundleDownloaded: Downloading bundle is finished.", bi.ToDebugStr(true));
			}
			else
			{
				Debug.Log("ShellManager: OnBundleDownloaded: Downloading Error!. Code: ", downloadingProgress.responseCode, "; ", bi.ToDebugStr(true));
			}
		}

		/// <summary>
		/// The argument is not used. The lists read ConfigManager.bundleVersions directly.
		/// </summary>
		private static void OnConfigUpdated(BundleVersions bundleVersions)
		{
			// Update Lists
			UpdateBundlesLists();
			
			// Inform other that bundlelist was updated
			if(OnUpdated != null)
				OnUpdated();
		}

		private static void UpdateBundlesLists()
		{
			BundleVersions bvs = ConfigManager.bundleVersions;

			// With no config the old lists stay as they are, yet OnConfigUpdated still raises
			// OnUpdated.
			if(bvs == null || bvs.VersionsInfo == null)
				return;

			// Save old list
			List<BundleInfo> oldList = All;

			// Create new
			All = new List<BundleInfo>(bvs.VersionsInfo.Length);
			Downloaded     = new List<BundleInfo>(All.Count);
			NotDownloaded  = new List<BundleInfo>(All.Count);
			
			StringBuilder sb = new StringBuilder("ShellManager: UpdateBundlesLists: ", 300);

			foreach(BundleVersion bv in bvs.VersionsInfo)
			{
				All.Add(bv);

				// A bundle counts as downloaded only if the cache holds the exact hash in the
				// config, so a changed hash moves it to NotDownloaded.
				if(Caching.IsVersionCached(bv.Name, Hash128.Parse(bv.Hash)))
				{
					Downloaded.Add(bv);
					
					sb.Append("\n + ");
				}
				else
				{
					NotDownloaded.Add(bv);

					sb.Append("\n - ");
				}

				sb.Append("\"");
				sb.Append(bv.Name);
				sb.Append("\"");
			}

			Debug.Log( sb.ToString() );
			
			// Delete from cache not exsisted bundle

			RemoveOldBundlsFromCache(oldList, All);
			// oldList is the previous All and is null on the first update of a run. In that case
			// cache cleanup is skipped and New takes its first-run branch.
			UpdateListOfNewBundles(oldList, NotDownloaded);
		}

		/// <summary>
		/// Clears every cached version of each bundle present in the old list but absent from the
		/// new one, compared with Equals. An empty list on either side skips cleanup, so an empty
		/// config never wipes the cache.
		/// </summary>
		private static void RemoveOldBundlsFromCache(List<BundleInfo> old_bundleInfos, List<BundleInfo> new_bundleInfos)
		{
			if(old_bundleInfos == null || new_bundleInfos == null || old_bundleInfos.Count == 0 || new_bundleInfos.Count == 0)
				return;

			StringBuilder sb = new StringBuilder("ShellManager: RemoveOldBundlsFromCache: Removed:");

			foreach(BundleInfo old_bi in old_bundleInfos)
			{
				if( ! new_bundleInfos.Contains(old_bi))
				{
					sb.Append("\n   ");
					sb.Append(old_bi.Name);
					Caching.ClearAllCachedVersions(old_bi.Name);
				}
			}

			Debug.Log(sb.ToString());
		}

		/// <summary>
		/// New holds bundles that are not downloaded and either appeared after a config update or
		/// were already marked new in an earlier run. The previous and current lists decide which
		/// of three branches builds it.
		/// </summary>
		private static void UpdateListOfNewBundles(List<BundleInfo> old_bundleInfos, List<BundleInfo> new_bundleInfos)
		{
			// Try to load saved list if it nucessery
			List<BundleInfo> res = New;

			// Try to load if it is nucessery
			if(res == null || res.Count == 0)
			{
				// Restores the list saved by an earlier run when nothing is held in memory, so New
				// survives restarts.
				LoadBundleInfoList(ref res, L_NEW);
			}

			// 0.1. New bundles list do not initialized
			if(new_bundleInfos == null) // only 'new_bundleInfos == null' is enoth to do all logicok
			{
				New = res;
				// Not save if loaded!
				SaveBundleInfoList(null, L_NEW);

				Debug.Log("ShellManager: UpdateListOfNewBundles: List \" New\":" + ListToDebugLog(New));
				return;
			}

			// 0.2. Old bundles list do not initialized
			if(old_bundleInfos == null || old_bundleInfos.Count == 0)
			{
				// Add all new 
				if(res == null)
					res = new List<BundleInfo>(new_bundleInfos);
				else
					res.AddRange(new_bundleInfos.FindAll(x => ! res.Contains(x)));


				// Merges without duplicates, so a loaded [A] with NotDownloaded [A, B] gives [A,
				// B]. The stored value is then cleared while New keeps the merged list in memory.
				New = res;
				SaveBundleInfoList(null, L_NEW);
				
				Debug.Log("ShellManager: UpdateListOfNewBundles: List \" New\":" + ListToDebugLog(New));
				return;
			}

			// Base case. New List and Old List exist
			if(res == null)
			   res = new List<BundleInfo>();

		
			// Remove all items that contains in New and don't contains in new_bundleInfos.
			res.RemoveAll(x => ! new_bundleInfos.Contains(x));
			
			// Add all items, that is in new_bundleInfos and not in old_bundleInfos.
			foreach (BundleInfo bi in new_bundleInfos)
			{
				// Takes old All [A, B], New [B] and NotDownloaded [B, C]. RemoveAll keeps B, and C
				// is added because it was absent before, giving [B, C].
				if( ! old_bundleInfos.Contains(bi))
					res.Add(bi);
			}
			
			New = res;
			SaveBundleInfoList(New, L_NEW);

			Debug.Log("ShellManager: UpdateListOfNewBundles: List \" New\":\n" + ListToDebugLog(New));
		}

		#region Saved Bundle Info List

		/// <summary>
		/// JsonUtility writes and reads objects only, so a list is saved inside one.
		/// </summary>
		[System.Serializable]
		private class BundleInfoList
		{
			/// <summary>
			/// Must stay a public field for JsonUtility to serialize it.
			/// </summary>
			public List<BundleInfo> items;
		}
		
		/// <summary>
		/// A null or empty list stores null under the key instead of JSON. Save then flushes the
		/// prefs.
		/// </summary>
		private static void SaveBundleInfoList(List<BundleInfo> bundleInfos, string key)
		{
			if(string.IsNullOrEmpty(key))
				return;

			if(bundleInfos == null || bundleInfos.Count == 0)
			{
				localPrefs.SetValue<string>(null, key);
			}
			else
			{
				string json = JsonUtility.ToJson(new BundleInfoList { items = bundleInfos });
				localPrefs.SetValue<string>(json, key);
			}
			
			localPrefs.Save();
		}

		/// <summary>
		/// The caller's list is emptied in place and the reference is nulled. A missing, empty or
		/// unparsable value leaves it null.
		/// </summary>
		private static void LoadBundleInfoList(ref List<BundleInfo> bundleInfos, string key)
		{
			if(key == null || key == string.Empty)
				return;

			if(bundleInfos != null)
			{
				bundleInfos.Clear();
				bundleInfos = null;
			}

			string json = string.Empty;
			bool isSucces = localPrefs.GetValue<string>(key, out json);

			if( ! isSucces || string.IsNullOrEmpty(json))
				return;

			try
			{
				// Malformed JSON, or a null deserialized object, throws here and is caught,
				// leaving bundleInfos null.
				bundleInfos = JsonUtility.FromJson<BundleInfoList>(json).items;
			}
			catch (System.Exception)
			{
				Debug.Log("ShellManager: SaveBundleInfoList: Can't pase data for key \"", key, "\"");
			}
		}
		
		#endregion

		#region Debug Info

		/// <summary>
		/// Returns "null", "empty", or one indented line per bundle for log output.
		/// </summary>
		private static string ListToDebugLog(List<BundleInfo> bundleInfos)
		{
			if(bundleInfos == null)
				return "null";
			
			if(bundleInfos.Count == 0)
				return "empty";

			StringBuilder sb = new StringBuilder(bundleInfos.Count*30);

			foreach (BundleInfo bi in bundleInfos)
			{
				if(bundleInfos != null)
				{
					sb.Append("\n   ");
					sb.Append(bi.ToDebugStr(true));
				}
			}

			return sb.ToString();
		}

		#endregion
	}
}
