using UnityEngine;

namespace RENNOVIA.FileStorage
{
	/// <summary>
	/// Remote values of the shell: the app version whose bundles this app can load.
	/// </summary>
	public static class RemoteSettingsManager
	{
		private const string compatibleAppVersionKey = "shell_compatible_app_version";
		private static System.Version _compatibleAppVersion;

		public static void Init()
		{
			_compatibleAppVersion = MgCommonUtils.GetAppVersion(RemoteSettings.GetString(compatibleAppVersionKey, Application.version));
		}

		/// <summary>
		/// The remote value, else the app's own version.
		/// </summary>
		public static System.Version GetCompatibleAppVersion
		{
			get
			{
				if (_compatibleAppVersion == null)
				{
					Init();
				}
				return _compatibleAppVersion;
			}
		}
	}
}
