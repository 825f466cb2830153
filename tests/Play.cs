// Starts the game as `dotnet run --project host` does, with its PlayerPrefs in a file of the test's
// own, and keeps what the host prints.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	/// <summary>
	/// This is shared by every test, so parallel runs are turned off above.
	/// </summary>
	public static readonly List<string> printed = new List<string>();

	public static void Start(string scene = "Mivolor_Start", int width = 480, int height = 320, string prefs = null)
	{
		// Reset first, so no object from the last test remains.
		EngineHost.Reset();
		Screen.width = width;
		Screen.height = height;
		// Unless a file is given, a new random file keeps saved values from leaking between tests.
		PlayerPrefs.path = prefs ?? Path.Combine(Path.GetTempPath(), "mivolor-test-" + Path.GetRandomFileName());
		printed.Clear();
		EngineHost.Log = printed.Add;
		// Register comes before Start, which runs the scene.
		Program.Register();
		EngineHost.Start(scene);
		NoError();
	}

	// a level of a world, entered as level selection enters it (the client's InGame), once the twins can move
	public static Mivolor_Client Level(int theme, int level, string prefs = null)
	{
		Start("Mivolor_Begin", prefs: prefs);
		Mivolor_Client client = Mivolor_Client.instance;
		// Both are set before InGame, as level selection sets them.
		client.currentTheme = theme;
		client.levelOpen = level;
		client.InGame();
		// After seventeen seconds the twins can move.
		Do("wait 17");
		return client;
	}

	public static string Do(params string[] commands)
	{
		string answer = "";
		// Only the last command's answer is returned.
		foreach (string c in commands) answer = Program.Command(c);
		NoError();
		return answer;
	}

	// a script's error, which the host prints and plays on after, fails the test
	static void NoError()
	{
		string error = printed.Find(line => line.StartsWith("error "));
		Assert.True(error == null, error);
	}
}
