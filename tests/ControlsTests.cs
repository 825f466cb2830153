/*
 * Each test enters a level through Play.Level, uses the HUD and pause-menu buttons with tap
 * commands, and then reads the twin controller's positions and move count, the game god's pause
 * flag or saved PlayerPrefs. The twins property looks up the controller again on each use, so
 * after a restart or a new level the current instance is the one checked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The in-level controls, each from its button in the game scene (and Return for skip): undo, pause and
// resume, restart, back to the menu, skip and the solution.
public class ControlsTests
{
	static Mivolor_TwinController twins { get { return Mivolor_TwinController.instance; } }

	// a button of the pause menu; menu buttons act about 2 s after the tap
	static void Paused(string button)
	{
		Play.Do("tap PauseButton", "wait 1", "tap " + button, "wait 3");
	}

	// runs frame by frame while the twins show the level's solution; true if Ice stood on its final on the way
	static bool SolutionShown()
	{
		// First throws if the level has no sprite named IceFinal.
		Vector2 final = ((SN_2dSprite[])UnityEngine.Object.FindObjectsOfType(typeof(SN_2dSprite))).First(s => s.name == "IceFinal").position2d;
		bool reached = false;
		// At 0.0334 s a frame, the loop runs for at least 150 frames (about 5 s). It then stops
		// once the solution is no longer shown and the twins can move, and never runs past 900
		// frames (about 30 s). The |= keeps reached true once Ice has touched its final.
		for (int frame = 0; frame < 900 && (frame < 150 || twins.viewingSolution || !twins.twinsCanMove); frame++)
		{
			Play.Do("wait 0.0334");
			reached |= twins.iceTwin.position2d == final;
		}
		return reached;
	}

	[Fact]
	public void UndoPutsTheTwinsBackOneMoveAtATimeUpToTwentyMoves()
	{
		Play.Level(1, 1);
		Vector2 ice = twins.iceTwin.position2d, fire = twins.fireTwin.position2d;
		Play.Do("up", "wait 1", "right", "wait 1", "tap UndoButton", "wait 1");
		// Rows are 36 apart, so undoing only the right move leaves Ice one row above its start.
		Assert.Equal(ice + new Vector2(0, 36), twins.iceTwin.position2d);
		Play.Do("tap UndoButton", "wait 1");
		Assert.Equal(ice, twins.iceTwin.position2d);
		Assert.Equal(fire, twins.fireTwin.position2d);
		Assert.Equal(0, twins.moves);
		// With no moves left to undo, the look listing shows the undo button at its place with
		// frame 3.
		Assert.Contains("sprite UndoButton (448, 288) frame 3", Play.Do("look"));
		Play.Do("right", "wait 1");
		// The second undo has nothing to undo and must leave moves at 0.
		Play.Do("tap UndoButton", "wait 1", "tap UndoButton", "wait 1");
		Assert.Equal(ice, twins.iceTwin.position2d);
		Assert.Equal(0, twins.moves);

		// Twenty-one alternating moves start with up at i = 0. Undoing 21 times stops with one
		// move left and Ice one row up, so only the last 20 moves can be undone.
		for (int i = 0; i < 21; i++) Play.Do(i % 2 == 0 ? "up" : "down", "wait 1");
		for (int i = 0; i < 21; i++) Play.Do("tap UndoButton", "wait 1");
		Assert.Equal(1, twins.moves);
		Assert.Equal(ice + new Vector2(0, 36), twins.iceTwin.position2d);
	}

	[Fact]
	public void PauseStopsTheClockAndResumeGoesOn()
	{
		Play.Level(1, 1);
		Play.Do("wait 10", "tap PauseButton", "wait 1");
		Assert.True(Mivolor_GameGod.instance.gamePaused);
		Assert.Contains("button Resume", Play.Do("look"));
		// The 30 s waited while paused must not count toward the time bonus checked below.
		Play.Do("wait 30", "tap Resume", "wait 3");
		Assert.False(Mivolor_GameGod.instance.gamePaused);
		Assert.DoesNotContain("button Resume", Play.Do("look"));
		Play.Do("down", "wait 2", "right", "wait 2");
		// the time bonus is 1500 less 60 a second played: about 15 s counted, not the half minute paused
		Assert.InRange(PlayerPrefs.GetInt("TimeBonusOn_1_1"), 1500 - 60 * 16, 1500 - 60 * 14);
	}

	[Fact]
	public void RestartPutsTheLevelBackAsItStarted()
	{
		Play.Level(1, 1);
		Vector2 ice = twins.iceTwin.position2d, fire = twins.fireTwin.position2d;
		Play.Do("up", "wait 1", "right", "wait 1");
		Paused("Restart");
		Assert.Equal(ice, twins.iceTwin.position2d);
		Assert.Equal(fire, twins.fireTwin.position2d);
		Assert.Equal(0, twins.moves);
		Assert.False(Mivolor_GameGod.instance.gamePaused);
		Assert.True(twins.twinsCanMove);
	}

	[Fact]
	public void MenuReturnsToLevelSelectionWithoutTheWorldBackground()
	{
		Mivolor_Client client = Play.Level(1, 1);
		Paused("Menu");
		// FindLast gives the latest scene load, so earlier loads of the main menu at boot do not
		// satisfy the check.
		Assert.Equal("scene Mivolor_MainMenu", Play.printed.FindLast(line => line.StartsWith("scene")));
		// The test uses == rather than Assert.Null so that a destroyed Unity object, which
		// compares equal to null through Unity's equality, passes.
		Assert.True(client.worldBG == null);
		Assert.Null(GameObject.Find("Twopical"));
		Play.Do("wait 10");
		Assert.Contains("button Level1", Play.Do("look"));
	}

	[Fact]
	public void SkipGoesToTheNextLevelSavingNothingForTheSkippedOne()
	{
		Mivolor_Client client = Play.Level(1, 1);
		Paused("Skip");
		Play.Do("wait 12");
		Assert.Equal(2, client.levelOpen);
		// Return skips level 2 in the same way, so levelOpen reaches 3.
		Play.Do("wait 16", "key Return", "wait 12");
		Assert.Equal(3, client.levelOpen);
		// All of these keys read 0, so neither skipped level saved stars or a score.
		foreach (string key in new[] { "1_stars_level_1", "1_stars_level_2", "1_stars_theme_1", "1_score_level_1", "1_score_level_2" })
			Assert.Equal(0, PlayerPrefs.GetInt(key));
	}

	[Fact]
	public void TheSolutionPlaysAtOnceInATutorialLevelAndAfterTenMinutesElsewhere()
	{
		Play.Level(1, 1);
		Vector2 ice = twins.iceTwin.position2d;
		Play.Do("tap PauseButton", "wait 1", "tap Solution");
		Assert.True(SolutionShown());
		Assert.Equal(ice, twins.iceTwin.position2d);
		Assert.Equal(0, twins.moves);
		Play.Do("down", "wait 2", "right", "wait 2");
		// Watching the solution does not stop a later win by hand from saving progress.
		Assert.Equal(2, PlayerPrefs.GetInt("last_level_pack_1"));

		// Level 1-3 does not play the solution at once: a timer screen comes first.
		Play.Level(1, 3);
		ice = twins.iceTwin.position2d;
		Paused("Solution");
		string shown = Play.Do("look");
		Assert.Contains("button TimerOK", shown);
		// The timer sprite at (205, 181) must show the frame the engine returns for the name
		// time9.
		Assert.Contains("(205, 181) frame " + SN_2dEngine.instance.ReturnNameInt(2, "time9"), shown);
		Assert.False(twins.viewingSolution);
		Play.Do("tap TimerOK", "wait 3");
		shown = Play.Do("look");
		Assert.DoesNotContain("button TimerOK", shown);
		Assert.Contains("button Resume", shown);
		// wait 600 is ten minutes of play, after which Solution plays the moves at once.
		Play.Do("tap Resume", "wait 3", "wait 600", "tap PauseButton", "wait 1", "tap Solution");
		Assert.True(SolutionShown());
		Assert.Equal(ice, twins.iceTwin.position2d);
		Assert.Equal(0, twins.moves);
		// Play.Level gave this level a new prefs file, so 0 here shows that playing the solution
		// saved nothing.
		Assert.Equal(0, PlayerPrefs.GetInt("last_level_pack_1"));
	}
}
