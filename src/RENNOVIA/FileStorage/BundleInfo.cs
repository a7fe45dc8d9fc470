using System;

namespace RENNOVIA.FileStorage
{
	/// <summary>
	/// An asset bundle of the file storage: its name and the folder it lies in. Two infos are equal
	/// when both match.
	/// </summary>
	[Serializable]
	public class BundleInfo
	{
		public string Name;
		public string Subpath;

		public virtual string ToDebugStr(bool full = false)
		{
			return Subpath + "/" + Name;
		}

		public override bool Equals(object obj)
		{
			BundleInfo other = obj as BundleInfo;
			return other != null && other.Name == Name && other.Subpath == Subpath;
		}

		public override int GetHashCode()
		{
			return (Name + "/" + Subpath).GetHashCode();
		}
	}

	/// <summary>
	/// A bundle with the hash and CRC of its current version.
	/// </summary>
	[Serializable]
	public class BundleVersion : BundleInfo
	{
		public string Hash;
		public uint CRC;

		public override string ToDebugStr(bool full = false)
		{
			return full ? base.ToDebugStr() + " (hash " + Hash + ", crc " + CRC + ")" : base.ToDebugStr();
		}
	}

	/// <summary>
	/// The bundles of the app's config.
	/// </summary>
	[Serializable]
	public class BundleVersions
	{
		public BundleVersion[] VersionsInfo;

		public BundleVersion Find(BundleInfo bundleInfo)
		{
			return VersionsInfo == null ? null : Array.Find(VersionsInfo, v => v.Equals(bundleInfo));
		}
	}
}
