// The start: does the engine's part and no more. It starts the local file-storage stand-in and
// points .NET's proxy setting at it, lays out scene 0 (the splash with its intro animation and
// LoadScene, and the "errorMessage" text), steps frames until the game's own code loads the next
// scene, and prints which scene that was.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		FileStorageServer.StorageServer storage = new FileStorageServer.StorageServer(Directory.CreateTempSubdirectory("storage").FullName);
		storage.UseAsProxy();

		GameObject error = new GameObject("errorMessage");
		error.AddComponent<TextMesh>();
		GameObject splash = new GameObject("Splash");
		Animation intro = splash.AddComponent<Animation>();
		intro.clip = new AnimationClip("Intro", 2f);
		splash.AddComponent<LoadScene>();

		int loads = EngineHost.sceneLoadCount;
		if (!EngineHost.RunUntil(() => EngineHost.sceneLoadCount > loads, 30f)) {
			Console.WriteLine("No scene was loaded.");
			return 1;
		}
		Console.WriteLine("Loaded scene " + EngineHost.loadedScene + " at " + Time.time.ToString("F2") + " s.");
		return 0;
	}
}
