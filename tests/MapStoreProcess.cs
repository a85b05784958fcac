using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;

// Runs the map store stand-in on a free loopback port, points Util.MapStoreURL at it and keeps installed maps in a fresh folder.
public class MapStoreProcess : IDisposable
{
	readonly Process process;
	public readonly string URL;

	public MapStoreProcess()
	{
		string dll = AppContext.BaseDirectory.Replace(Path.Combine("tests", "bin"), Path.Combine("stubs", "MapStore", "bin")) + "MapStore.dll";
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "exec \"" + dll + "\" --port 0");
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		start.UseShellExecute = false;
		process = Process.Start(start);
		string line = process.StandardOutput.ReadLine();
		URL = line.Substring(line.IndexOf("http://"));
		Util.MapStoreURL = URL;
		// Each instance gets its own folder, so maps installed in one test never show up in the
		// next.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "gameplan-test-" + Guid.NewGuid().ToString("N"));
	}

	public void Dispose()
	{
		// Stdin is closed first, then the wait is at most five seconds before the folder is
		// removed.
		process.StandardInput.Close();
		process.WaitForExit(5000);
		if (Directory.Exists(Application.persistentDataPath)) {
			Directory.Delete(Application.persistentDataPath, true);
		}
	}
}
