using System.IO;
using System.Linq;
using System.Text;
using FileStorageServer;
using RENNOVIA.FileStorage;
using RENNOVIA.Services;
using RENNOVIA.Services.Shell;
using RESTClient;
using UnityEngine;
using Xunit;

public class ShellTests : EngineTest
{
	const string release = "app/shell/std/alphabet/1.0.0/release/";
	readonly string _folder = Directory.CreateTempSubdirectory("shell").FullName;
	readonly StorageServer _server;
	bool _updated;

	public ShellTests()
	{
		ResetStatics(typeof(ShellManager), typeof(ConfigManager), typeof(ConnectionChecker));
		Caching.ClearCache();
		_server = new StorageServer(_folder);
		_server.UseAsProxy();
		Config(Bundle("ui", "menu", "assets/menu.png", "assets/menu.txt"), Bundle("ui", "flags", "assets/flag.png"), Bundle("sounds", "abc", "assets/a.ogg"));
	}

	public override void Dispose()
	{
		_server.Dispose();
		base.Dispose();
	}

	/// <summary>Writes a bundle file; gives its config entry.</summary>
	BundleVersion Bundle(string subpath, string name, params string[] assets)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(string.Join("\n", assets));
		Directory.CreateDirectory(Path.Combine(_folder, release, subpath));
		File.WriteAllBytes(Path.Combine(_folder, release, subpath, name), bytes);
		return new BundleVersion { Name = name, Subpath = subpath, Hash = (name.Length + "abc0123").PadLeft(32, '1'), CRC = RestRequest.Crc32(bytes) };
	}

	void Config(params BundleVersion[] versions)
	{
		File.WriteAllText(Path.Combine(_folder, release, "config.json"), JsonUtility.ToJson(new BundleVersions { VersionsInfo = versions }));
	}

	void Init()
	{
		ShellManager.OnUpdated += () => _updated = true;
		ShellManager.Init();
		Assert.True(EngineHost.RunUntil(() => _updated, 10f));
	}

	static string[] Names(System.Collections.Generic.List<BundleInfo> list) { return list.Select(b => b.Name).ToArray(); }

	[Fact]
	public void InitListsTheConfigsBundlesByTheirCache()
	{
		Caching.MarkCached("flags", Hash128.Parse("5abc0123".PadLeft(32, '1')));
		Init();
		Assert.Equal(new[] { "menu", "flags", "abc" }, Names(ShellManager.All));
		Assert.Equal(new[] { "flags" }, Names(ShellManager.Downloaded));
		Assert.Equal(new[] { "menu", "abc" }, Names(ShellManager.NotDownloaded));
		Assert.Equal(new[] { "menu", "abc" }, Names(ShellManager.New));
	}

	[Fact]
	public void DownloadBundleLoadsAListedBundleAndMovesItToDownloaded()
	{
		Init();
		DownloadingProgress dp = ShellManager.DownloadBundle(new BundleInfo { Name = "menu", Subpath = "ui" });
		AssetBundle loaded = null;
		dp.OnComplited += p => loaded = p.result;
		Assert.True(EngineHost.RunUntil(() => loaded != null, 10f));
		Assert.Equal(new[] { "assets/menu.png", "assets/menu.txt" }, loaded.GetAllAssetNames());
		Assert.Contains("menu", Names(ShellManager.Downloaded));
		Assert.DoesNotContain("menu", Names(ShellManager.NotDownloaded));
		Assert.DoesNotContain("menu", Names(ShellManager.New));
		Assert.True(Caching.IsVersionCached("menu", Hash128.Parse(ConfigManager.bundleVersions.VersionsInfo[0].Hash)));

		Assert.Null(ShellManager.DownloadBundle(new BundleInfo { Name = "none", Subpath = "ui" }));
	}

	[Fact]
	public void AFailingDownloadIsRetriedForItsAttemptsAndLeavesTheLists()
	{
		File.Delete(Path.Combine(_folder, release, "sounds", "abc"));
		Init();
		int before = _server.requestCount, tries = 0;
		DownloadingProgress dp = ShellManager.DownloadBundle(new BundleInfo { Name = "abc", Subpath = "sounds" }, 3);
		dp.OnComplited += p => tries++;
		Assert.True(EngineHost.RunUntil(() => tries == 3, 10f));
		EngineHost.RunFor(0.5f);
		Assert.Equal(3, tries);
		Assert.Equal(3, _server.requestCount - before);
		Assert.Equal(System.Net.HttpStatusCode.NotFound, dp.responseCode);
		Assert.Equal(new[] { "menu", "flags", "abc" }, Names(ShellManager.NotDownloaded));
		Assert.Empty(ShellManager.Downloaded);
	}

	[Fact]
	public void TesterPrintsTheListsAndDownloadsEveryBundle()
	{
		Init();
		ConnectionChecker.Init();
		Assert.True(EngineHost.RunUntil(() => ConnectionChecker.isConnected, 10f));
		new GameObject("Tester").AddComponent<Tester>();
		Assert.True(EngineHost.RunUntil(() => ShellManager.Downloaded.Count == 3, 10f));
		string log = string.Join("\n", EngineHost.log);
		Assert.Contains("Not cached AssetBundles:\nThis bundles is not downloaded. Loading will start from web.\n   ui/menu", log);
		Assert.Contains("Bundle Name: \"menu\" is dowloaded. It contains next Assets:\n   assets/menu.png\n   assets/menu.txt", log);
		Assert.Contains("Bundle Name: \"abc\" is dowloaded. It contains next Assets:\n   assets/a.ogg", log);
	}

	[Fact]
	public void ConnectionCheckerReportsTheLocalServerAndItsOutage()
	{
		ConnectionChecker.Init();
		Assert.True(ConnectionChecker.isConnected);
		_server.Dispose();
		EngineHost.RunFor(5.5f);
		Assert.False(ConnectionChecker.isConnected);
	}
}
