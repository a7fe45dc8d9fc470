// Stand-in for the device bridge (MageMeSys.UtilsProxy): this machine is no TV, reports a fixed
// Android API level and has no other apps installed unless the host puts one on the device.
using System.Collections.Generic;

namespace MageMeSys
{
	public static class UtilsProxy
	{
		/// <summary>Apps on the device, by their address; empty unless the host adds one.</summary>
		public static readonly HashSet<string> installedApps = new HashSet<string>();
		public static bool isTV { get { return false; } }
		public static int apiLevel { get { return 28; } }
		public static bool AppIsInstalled(string appUrl) { return installedApps.Contains(appUrl); }
	}
}
