/*
 * Builds storage-relative paths for the shell's config file and bundles in the form
 * "shell/<appStore>/<appTag>/<version>/release/". The app-store and app-tag prefix is built once
 * and cached. The version part is rebuilt whenever the compatible version reported by remote
 * settings changes. Bundle paths append the bundle's subpath and name.
 */
using RENNOVIA.FileStorage;
using System.Text;

namespace RENNOVIA.Services.Shell
{
	public static class PathUtil
	{
		// File locations.

		private static string _basePath = string.Empty; // "shell/" + platform + "/" + app;
		/// <summary>
		/// Built on first read and never rebuilt, so later changes to the app store or app tag are
		/// not picked up.
		/// </summary>
		private static string basePath
		{
			get
			{
				if(string.IsNullOrEmpty(_basePath))
				{
					StringBuilder sb = new StringBuilder("shell/", 200);
					sb.Append(PrjSettings.instance.activePlatformSettings.appStore.ToString());
					sb.Append("/");
					sb.Append(AppSettings.instance.appInfo.appTag);
					sb.Append("/");
					_basePath = sb.ToString();
				}

				return _basePath;
			}
		}

		private static string _appPath = string.Empty;
		private static System.Version _version;
		private static string appPath
		{
			get
			{
				// Reading RemoteSettingsManager on every access keeps paths in step with a version
				// that changes at run time.
				if(string.IsNullOrEmpty(_appPath) || RemoteSettingsManager.GetCompatibleAppVersion != _version)
				{
					_version = RemoteSettingsManager.GetCompatibleAppVersion;
					StringBuilder sb = new StringBuilder(basePath, 100);
					sb.Append( _version.ToString(3) );
					sb.Append("/");
					sb.Append(BuildMode);
					sb.Append("/");
					_appPath = sb.ToString();
				}

				return _appPath;
			}
		}
		private const string filename = "config.json";
		private const string BuildMode = "release";

		// Return string data

		public static string GetConfigPath ()
		{
			// With version 1.2.3 this gives ".../1.2.3/release/config.json".
			return appPath + filename;
		}
		
		/// <summary>
		/// Returns null when the input is null or has no name, so callers must check. With subpath
		/// "ui" and name "menu" this gives ".../release/ui/menu".
		/// </summary>
		public static string GetBundlePath (BundleInfo bundleInfo)
		{
			// Return null if parameter is incorrect
			if (bundleInfo == null  || string.IsNullOrEmpty(bundleInfo.Name))
				return null;

			return appPath + bundleInfo.Subpath + "/" + bundleInfo.Name;
		}
		
		public static string GetBundlePath (BundleVersion bundleVersion)
		{
			// Return null if parameter is incorrect
			if (bundleVersion == null  || string.IsNullOrEmpty(bundleVersion.Name))
				return null;
			
			return appPath + bundleVersion.Subpath + "/" + bundleVersion.Name;
		}
	}
}
