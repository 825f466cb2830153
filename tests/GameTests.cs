/*
 * Plays levels by pressing arrow keys through Play.Do and reads the result from the twin
 * controller, the level-clear screen, the printed lines and PlayerPrefs. Solve turns a level's
 * stored solution string into key presses; it waits for twinsCanMove before each press and for
 * gameOver at the end. Prefs writes a file so a test can start as a returning player, and starting
 * again on that same file shows what was written to disk.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Playing a level through the game scene: winning, the level-clear screen and what it saves, falling,
// walls, every shipped level's solution, a world's end and the rating popup.
public class GameTests
{
	/// <summary>
	/// The order matches the digit codes Solve parses, so keys[2] is "up".
	/// </summary>
	static readonly string[] keys = { "right", "left", "up", "down" };

	// a prefs file holding these values, as a player who has played before has one
	static string Prefs(params (string key, int value)[] saved)
	{
		string prefs = Path.Combine(Path.GetTempPath(), "mivolor-game-" + Path.GetRandomFileName());
		// Each pair becomes one line of key, tab, value. With no pairs, the file is empty.
		File.WriteAllLines(prefs, Array.ConvertAll(saved, s => s.key + "\t" + s.value));
		return prefs;
	}

	static void WaitUntil(Func<bool> done, float seconds)
	{
		// Polls every half second and gives up silently once the time runs out, so a level that
		// never gets there fails on the test's own asserts. With 10 s it waits at most 20 times.
		for (float t = 0; t < seconds && !done(); t += 0.5f) Play.Do("wait 0.5");
	}

	// a Solution string (0 right, 1 left, 2 up, 3 down, each followed by a comma) pressed as arrow keys, each once the twins can move
	static void Solve(string solution)
	{
		Mivolor_TwinController twins = Mivolor_TwinController.instance;
		// TrimEnd removes the last comma so that Split leaves no empty item for int.Parse to
		// reject. "2,3,3,0," becomes up, down, down, right.
		foreach (string move in solution.TrimEnd(',').Split(','))
		{
			WaitUntil(() => twins.twinsCanMove, 10);
			Play.Do(keys[int.Parse(move)]);
		}
		WaitUntil(() => twins.gameOver, 10);
	}

	[Fact]
	public void ALevelWonByItsSolutionCountsItsScoreSavesItAndOpensTheNext()
	{
		string prefs = Prefs();
		Play.Level(1, 1, prefs);
		// Down then right wins level 1-1 in two moves.
		Play.Do("down", "wait 2", "right", "wait 12");
		string shown = Play.Do("look");
		Assert.Contains("button Next", shown);
		Assert.Contains("button Retry", shown);
		Play.Do("wait 18");
		// moves 3000 (no more than nMoves), stars 3 x 1000, then the time bonus
		int score = Mivolor_LevelClear.instance.printedScore;
		Assert.Equal(3000 + 3000 + PlayerPrefs.GetInt("TimeBonusOn_1_1"), score);
		shown = Play.Do("look");
		for (int star = 1; star <= 3; star++) Assert.Contains("sprite FilledStar" + star, shown);
		// won in its fewest moves with all stars: the best-solution badge and its sound
		Assert.Contains("sprite BestSolution", shown);
		Assert.Contains("sound sound17", Play.printed);

		// three stars: Next asks for a rating first; rating prints the store's address and goes on
		Play.Do("tap Next", "wait 3");
		Assert.Contains("button Rate", Play.Do("look"));
		Play.Do("tap Rate", "wait 3");
		// The open line must be printed when Rate is tapped.
		Assert.Contains(Play.printed, line => line.StartsWith("open http://ax.itunes.apple.com/"));
		Assert.Equal(2, Mivolor_Client.instance.levelOpen);
		Play.Do("wait 16");
		Assert.True(Mivolor_TwinController.instance.twinsCanMove);

		// Starting again on the same file reloads PlayerPrefs from it, so these values were
		// written to disk, not only kept in memory.
		Play.Start("Mivolor_Begin", prefs: prefs);
		Assert.Equal(2, PlayerPrefs.GetInt("last_level_pack_1"));
		Assert.Equal(3, PlayerPrefs.GetInt("1_stars_level_1"));
		Assert.Equal(3, PlayerPrefs.GetInt("1_stars_theme_1"));
		Assert.Equal(score, PlayerPrefs.GetInt("1_score_level_1"));
	}

	[Fact]
	public void ALevelWonInMoreMovesThanItsFewestShowsNoBestSolutionBadge()
	{
		Play.Level(1, 1);
		// Four moves where two would do: the level is still won, but without the badge or its
		// sound.
		Solve("2,3,3,0,");
		Play.Do("wait 25");
		Assert.DoesNotContain("sprite BestSolution", Play.Do("look"));
		Assert.DoesNotContain("sound sound17", Play.printed);
	}

	[Fact]
	public void ATwinWalkingOffTheBoardFallsAndTheLevelStartsOver()
	{
		Play.Level(1, 1);
		Mivolor_TwinController twins = Mivolor_TwinController.instance;
		Vector2 ice = twins.iceTwin.position2d, fire = twins.fireTwin.position2d;
		// From the start, left walks a twin off the board, which ends the try at once.
		Play.Do("left", "wait 2");
		Assert.True(twins.gameOver);
		// The 28 s cover the fall and the level starting over.
		Play.Do("wait 28");
		Assert.True(twins.twinsCanMove);
		Assert.Equal(ice, twins.iceTwin.position2d);
		Assert.Equal(fire, twins.fireTwin.position2d);
		Assert.Equal(1, Mivolor_Client.instance.levelOpen);
		Assert.Equal(0, PlayerPrefs.GetInt("last_level_pack_1"));
	}

	[Fact]
	public void ATwinWalkingIntoAWallStaysOnItsTile()
	{
		Play.Level(1, 2);
		Mivolor_TwinController twins = Mivolor_TwinController.instance;
		Play.Do("right", "wait 2", "right", "wait 2");
		Vector2 ice = twins.iceTwin.position2d, fire = twins.fireTwin.position2d;
		Play.Do("right", "wait 2");
		Assert.Equal(ice, twins.iceTwin.position2d);
		// Ice, blocked by the wall, keeps its x, while Fire moves one tile of 52.
		Assert.Equal(fire + new Vector2(52, 0), twins.fireTwin.position2d);
		Play.Do("down", "wait 2");
		// last_level_pack_1 reaching 3 shows that the down move won level 2.
		Assert.Equal(3, PlayerPrefs.GetInt("last_level_pack_1"));
	}

	[Fact]
	public void EveryShippedLevelIsClearedByItsOwnSolution()
	{
		// Three worlds of six levels, each entered fresh. A level counts as cleared when its
		// world's last_level_pack key reaches level + 1.
		for (int theme = 1; theme <= 3; theme++)
			for (int level = 1; level <= 6; level++)
			{
				Mivolor_Client client = Play.Level(theme, level);
				Solve(client.thisSolution);
				Assert.True(level + 1 == PlayerPrefs.GetInt("last_level_pack_" + theme), "world " + theme + " level " + level + " not cleared by " + client.thisSolution);
			}
	}

	[Fact]
	public void ClearingAWorldsLastLevelReturnsToLevelSelection()
	{
		// With NeverRate set, Next is not held up by the rating popup, so the tap leads straight
		// on.
		Mivolor_Client client = Play.Level(1, 6, Prefs(("NeverRate", 1)));
		Solve(client.thisSolution);
		Play.Do("wait 10", "tap Next", "wait 5");
		Assert.Equal("scene Mivolor_MainMenu", Play.printed.FindLast(line => line.StartsWith("scene")));
		Play.Do("wait 10");
		Assert.Contains("button Level6", Play.Do("look"));
	}

	[Fact]
	public void TheRatingPopupComesBackAfterLaterAndNotAfterNever()
	{
		Mivolor_Client client = Play.Level(1, 1);
		// Later dismisses the popup and goes on to level 2; the popup comes back after the next
		// three-star win.
		Play.Do("down", "wait 2", "right", "wait 12", "tap Next", "wait 3", "tap Later", "wait 3");
		Assert.Equal(2, client.levelOpen);
		Assert.DoesNotContain("button Later", Play.Do("look"));
		Play.Do("wait 16");
		Solve(client.thisSolution);
		Play.Do("wait 10", "tap Next", "wait 3");
		Assert.Contains("button Never", Play.Do("look"));
		Play.Do("tap Never", "wait 3");
		Assert.Equal(3, client.levelOpen);
		Play.Do("wait 16");
		Solve(client.thisSolution);
		Play.Do("wait 10", "tap Next", "wait 3");
		// Level 3 is also won with three stars, yet after Never no popup appears.
		Assert.True(client.got3Stars);
		Assert.Equal(4, client.levelOpen);
		Assert.DoesNotContain("button Never", Play.Do("look"));
	}

	[Fact]
	public void NextTappedTwiceGoesOnOneLevel()
	{
		Mivolor_Client client = Play.Level(1, 1, Prefs(("NeverRate", 1)));
		// The second tap, half a second after the first, must not move on another level.
		Play.Do("down", "wait 2", "right", "wait 12", "tap Next", "wait 0.5", "tap Next", "wait 20");
		Assert.Equal(2, client.levelOpen);
		Assert.True(Mivolor_TwinController.instance.twinsCanMove);
	}

	[Fact]
	public void TheTotalsAddEachWorldsSavedScoreAndStars()
	{
		// The keys start with the world number. Scores add to 9000 + 7000 = 16000 and stars to 4 +
		// 5 = 9.
		Play.Level(1, 1, Prefs(("1_score_theme_1", 9000), ("2_score_theme_2", 7000), ("1_stars_theme_1", 4), ("2_stars_theme_2", 5)));
		Assert.Equal(16000, Mivolor_Score.instance.TotalScore());
		Assert.Equal(9, Mivolor_Score.instance.TotalStars());
	}
}
