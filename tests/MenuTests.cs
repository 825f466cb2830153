/*
 * Boots to the main menu with a prefs file written from the given pairs. The tests then tap
 * through the menu screens and read the look listing, the printed lines and the client's state.
 * Menu keeps the prefs path in a static field so that a test can start again on the same file and
 * see what was kept.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The main menu, world and level selection and credits, reached from the boot as a user reaches them.
public class MenuTests
{
	static string prefs;

	static void Menu(params (string key, int value)[] saved)
	{
		prefs = Path.Combine(Path.GetTempPath(), "mivolor-menu-" + Path.GetRandomFileName());
		File.WriteAllLines(prefs, System.Array.ConvertAll(saved, s => s.key + "\t" + s.value));
		Play.Start(prefs: prefs);
		// The 40 s let the boot and the menu's entry animations finish before any tap.
		Play.Do("wait 40");
	}

	// Play, then a world's cover: what the screen shows then
	static string Levels(int world)
	{
		return Play.Do("tap ButtonCollider", "wait 10", "tap World" + world, "wait 8", "look");
	}

	[Fact]
	public void PlayShowsTheWorldsAndAnOpenLevelStartsTheGame()
	{
		Menu();
		string shown = Levels(1);
		// A new player's world 1 shows 0 of 18 stars and level 1 with no star marks. Only six
		// level buttons exist, so Level7 is never listed.
		Assert.Contains("text \"0/18*\"", shown);
		Assert.Contains("text \"1\"", shown);
		Assert.DoesNotContain("button Level7", shown);

		// Level 2 is not open yet, so tapping it loads no scene.
		Play.Do("tap Level2", "wait 2");
		Assert.DoesNotContain("scene Mivolor_Game", Play.printed);
		Play.Do("tap Level1", "wait 2");
		Assert.Contains("scene Mivolor_Game", Play.printed);
		Assert.Equal(1, Mivolor_Client.instance.levelOpen);
		Assert.Equal(1, Mivolor_Client.instance.currentTheme);
	}

	[Fact]
	public void LevelsShowTheirSavedStarsAndOpenUpToTheLastLevelReached()
	{
		// last_level_pack_1 = 3 opens levels 1 to 3. Each level's saved stars follow its number as
		// asterisks: 3 gives "1***", 1 gives "2*", and none gives "3".
		Menu(("last_level_pack_1", 3), ("1_stars_level_1", 3), ("1_stars_level_2", 1), ("1_stars_theme_1", 4));
		string shown = Levels(1);
		Assert.Contains("text \"4/18*\"", shown);
		Assert.Contains("text \"1***\"", shown);
		Assert.Contains("text \"2*\"", shown);
		Assert.Contains("text \"3\"", shown);
		Play.Do("tap Level4", "wait 2");
		Assert.DoesNotContain("scene Mivolor_Game", Play.printed);
		Play.Do("tap Level3", "wait 2");
		Assert.Equal(3, Mivolor_Client.instance.levelOpen);
	}

	[Fact]
	public void AWorldIsLockedUntilEnoughStarsAndTheFourthCoverOpensTheStore()
	{
		Menu();
		// Without stars world 2 stays locked, so its star count is never shown.
		Assert.DoesNotContain("text \"0/18*\"", Levels(2));
		for (int i = 0; i < 120; i++) Play.Do("left");
		Play.Do("wait 3", "tap World1", "wait 1");
		Assert.Contains("open http://store.example/app/id0000000", Play.printed);

		// Eighteen stars in world 1 open world 2, which shows its own 0/18*. The quote before 18*
		// keeps "0/18*" from matching that second check.
		Menu(("1_stars_theme_1", 18));
		string shown = Levels(2);
		Assert.Equal(2, Mivolor_Client.instance.currentTheme);
		Assert.Contains("text \"0/18*\"", shown);
		Assert.DoesNotContain("text \"18*\"", shown);
	}

	[Fact]
	public void TheSwitchesAreKeptAcrossRestarts()
	{
		Menu();
		Assert.Contains("sound MenuTheme", Play.printed);
		// Both switches are turned off here, and the restart below on the same file must find
		// music still off.
		Play.Do("tap Music", "wait 1", "tap Sound", "wait 1");
		Assert.False(Mivolor_Client.instance.music);
		Assert.False(Mivolor_Client.instance.sfx);

		Play.Start(prefs: prefs);
		Play.Do("wait 40");
		Assert.DoesNotContain("sound MenuTheme", Play.printed);
		Assert.False(Mivolor_Client.instance.music);
	}

	[Fact]
	public void ScoresOpenTheCreditsAndBackReturnsToTheMenu()
	{
		Menu();
		Play.Do("tap Scores", "wait 3");
		Assert.Contains("scene Mivolor_Credits", Play.printed);
		Play.Do("tap Facebook", "wait 1");
		Assert.Contains(Play.printed, line => line.StartsWith("open http"));
		Play.Do("tap Back", "wait 3");
		Assert.Equal("scene Mivolor_MainMenu", Play.printed.FindLast(line => line.StartsWith("scene")));
	}

	[Fact]
	public void TheStarTotalAddsEachWorldsSavedStars()
	{
		Menu(("1_stars_theme_1", 7), ("2_stars_theme_2", 5), ("3_stars_theme_3", 2));
		// All worlds give 7 + 5 + 2 = 14. With the argument 2 only worlds 1 and 2 count, giving 7
		// + 5 = 12.
		Assert.Equal(14, Mivolor_Client.instance.CalculateTotalStars());
		Assert.Equal(12, Mivolor_Client.instance.CalculateTotalStars(2));
		// shrunk to nothing in the main menu, shown in world selection
		Assert.DoesNotContain("text \"14*\"", Play.Do("look"));
		Assert.Contains("text \"14*\"", Play.Do("tap ButtonCollider", "wait 10", "look"));
	}

	[Fact]
	public void OnlyTheCurrentMenusButtonsAreOnTheScreenAndTakeClicks()
	{
		Menu();
		string shown = Play.Do("look");
		// The trailing space keeps a name from matching a longer name that starts with it.
		foreach (string button in new[] { "ButtonCollider", "Scores", "Store", "Facebook", "Twitter", "Music", "Sound", "TestingGrounds" })
			Assert.Contains("button " + button + " ", shown);
		Assert.DoesNotContain("button Back", shown);
		Assert.DoesNotContain("button World", shown);
		Assert.DoesNotContain("button NextLevels", shown);

		shown = Play.Do("tap ButtonCollider", "wait 10", "look");
		Assert.Contains("button World1 ", shown);
		Assert.Contains("button Back ", shown);
		Assert.DoesNotContain("button Scores", shown);
		Assert.DoesNotContain("button TestingGrounds", shown);
		// A click at this spot in world selection must leave music on, so the main menu's Music
		// switch no longer takes clicks there.
		Play.Do("click 25 25", "wait 1");
		Assert.True(Mivolor_Client.instance.music);

		shown = Play.Do("tap World1", "wait 8", "look");
		Assert.Contains("button Level1 (80, 280)", shown);
		Assert.DoesNotContain("button World1", shown);

		// where level 1's slot stood, after Back to the worlds and after Back to the main menu
		Play.Do("tap Back", "wait 9", "click 80 280", "wait 2", "tap Back", "wait 9", "click 80 280", "wait 2");
		Assert.DoesNotContain("scene Mivolor_Game", Play.printed);
		Assert.Contains("button Scores ", Play.Do("look"));
	}

	[Fact]
	public void CenteringAWorldSlidesThatWorldToTheMiddle()
	{
		Menu();
		Play.Do("tap ButtonCollider", "wait 10");
		Mivolor_MainMenuAnim.instance.coverFlowS.CenterItem(3);
		// (240, 160) is the middle of the default 480x320 screen.
		Assert.Contains("button World3 (240, 160)", Play.Do("wait 3", "look"));
	}
}
