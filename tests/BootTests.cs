/*
 * Boots the game through the Play helper, or through Program.Main in the last test, and checks
 * what the host printed, the scene it loaded and the client's flags. Each Play.Start resets the
 * engine, clears the shared printed list and gives PlayerPrefs a new temp file, so no state
 * carries from one test to the next.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void BootSignsInThroughCrystalAndOpensTheMainMenu()
	{
		Play.Start();
		Play.Do("wait 20");
		// The first five lines must come in exactly this order. GetRange throws if fewer than five
		// were printed.
		Assert.Equal(new[] { "scene Mivolor_Start", "scene Mivolor_Begin", "crystal ActivateCrystalSetting MULTIPLAYER YES",
			"crystal AuthenticateLocalPlayer: nobody is signed in", "scene Mivolor_MainMenu" }, Play.printed.GetRange(0, 5));
		Assert.False(Mivolor_Client.instance.retina);
		Assert.True(Mivolor_Client.instance.mac);
	}

	[Fact]
	public void ARetinaScreenBootsThroughTheRetinaScene()
	{
		// This screen is twice the default 480x320, and the boot then goes through the retina
		// scene.
		Play.Start(width: 960, height: 640);
		Play.Do("wait 1");
		Assert.Contains("scene Mivolor_Begin_retina", Play.printed);
		Assert.True(Mivolor_Client.instance.retina);
	}

	[Fact]
	public void TheClientIsKeptAcrossScenesAndSavesProgress()
	{
		Play.Start();
		Play.Do("wait 1");
		Mivolor_Client client = Mivolor_Client.instance;
		// The value is saved as the text "3" and read back below with GetInt as the number 3.
		client.SaveStatus("last_level_pack_1", "3");
		Play.Do("wait 20");
		// Assert.Same compares references, so the client made at boot must be the same object
		// after the later scene loads.
		Assert.Same(client, Mivolor_Client.instance);
		Assert.Equal(3, PlayerPrefs.GetInt("last_level_pack_1"));
	}

	[Fact]
	public void AMenuSceneStartedOnItsOwnMakesTheClientAndTakesClicks()
	{
		Play.Start("Mivolor_Tutorial");
		// Do returns only the answer of its last command, here the look listing.
		Assert.Contains("sprite Story1 ", Play.Do("wait 1", "look"));
		Play.Start("Mivolor_MainMenu");
		Play.Do("wait 40", "tap Scores", "wait 5");
		Assert.Equal("Mivolor_Credits", EngineHost.loadedLevel);
		Play.Start("Mivolor_Credits");
		Play.Do("tap Back", "wait 1");
		Assert.Equal("Mivolor_MainMenu", EngineHost.loadedLevel);
	}

	[Fact]
	public void TheStartAnswersACommandWithoutItsNumberAndReadsOn()
	{
		// Main is called directly here, so the engine is reset by hand and the console is swapped.
		// The finally block puts the console back even if Main throws.
		EngineHost.Reset();
		TextReader input = Console.In;
		TextWriter output = Console.Out;
		StringWriter answers = new StringWriter();
		Console.SetIn(new StringReader("wait\nclick 10 x\nwait 1\nquit\n"));
		Console.SetOut(answers);
		try { Program.Main(new[] { "--prefs", Path.Combine(Path.GetTempPath(), "mivolor-test-" + Path.GetRandomFileName()), "Mivolor_Credits" }); }
		finally { Console.SetIn(input); Console.SetOut(output); }
		string[] lines = answers.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
		Assert.StartsWith("an argument is missing or not a number: wait;", lines[lines.Length - 3]);
		Assert.StartsWith("an argument is missing or not a number: click 10 x;", lines[lines.Length - 2]);
		// The two malformed commands each get the message and reading goes on. Trim drops a
		// trailing carriage return or spaces from the last line.
		Assert.Equal("ok", lines[lines.Length - 1].Trim());
	}
}
