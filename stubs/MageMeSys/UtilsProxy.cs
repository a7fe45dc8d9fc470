// Stand-in for the device bridge (MageMeSys.UtilsProxy): this machine is no TV, reports a fixed
// Android API level and has no other apps installed.
namespace MageMeSys
{
	public static class UtilsProxy
	{
		public static bool isTV { get { return false; } }
		public static int apiLevel { get { return 28; } }
		public static bool AppIsInstalled(string appUrl) { return false; }
	}
}
