namespace RENNOVIA.FileStorage
{
	/// <summary>
	/// File storage services the app can fetch content from.
	/// </summary>
	public enum MageAppStorageServices
	{
		Default,
		OVH
	}
}
