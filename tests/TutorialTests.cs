/*
 * Plays the tutorial from the main-menu button through to the first level and checks which scene
 * is loaded and which sprites are shown at each stage. It also checks that each guided move shifts
 * both twins by the same step.
 */
using UnityEngine;
using Xunit;

// The tutorial, reached as a new user reaches it: the testing-grounds button in the main menu.
public class TutorialTests
{
	[Fact]
	public void TheTestingGroundsButtonLeadsThroughTheTutorialToTheFirstLevel()
	{
		Play.Start();
		Play.Do("wait 40", "tap TestingGrounds", "wait 1");
		Assert.Contains("scene Mivolor_Tutorial", Play.printed);
		Assert.Contains("sprite Story1 ", Play.Do("look"));

		Play.Do("wait 10", "click 240 160", "wait 19");
		string shown = Play.Do("look");
		Assert.DoesNotContain("sprite Story1 ", shown);
		Assert.Contains("sprite Story2 ", shown);
		Assert.Contains("sprite IceTwin ", shown);

		// each guided move moves both twins one step; the others do nothing meanwhile
		Mivolor_TwinController twins = Mivolor_TwinController.instance;
		string[] moves = { "up", "right", "down", "left" };
		// Steps pair with moves by index, so "up" must add 36 to y and "right" must add 52 to x.
		Vector2[] steps = { new Vector2(0, 36), new Vector2(52, 0), new Vector2(0, -36), new Vector2(-52, 0) };
		for (int i = 0; i < 4; i++)
		{
			Vector2 ice = twins.iceTwin.position2d, fire = twins.fireTwin.position2d;
			// The three other directions are tried first, so the unchanged positions below show
			// that only the prompted move is accepted.
			foreach (string other in moves) if (other != moves[i]) Play.Do(other, "wait 1");
			Assert.Equal(ice, twins.iceTwin.position2d);
			Assert.Equal(fire, twins.fireTwin.position2d);
			Play.Do(moves[i], "wait 2");
			Assert.Equal(ice + steps[i], twins.iceTwin.position2d);
			Assert.Equal(fire + steps[i], twins.fireTwin.position2d);
		}

		Play.Do("wait 9");
		shown = Play.Do("look");
		Assert.Contains("sprite Story3 ", shown);
		Assert.DoesNotContain("sprite IceTwin ", shown);
		// The game scene must not load until the closing click.
		Assert.DoesNotContain("scene Mivolor_Game", Play.printed);

		Play.Do("click 240 160", "wait 20");
		shown = Play.Do("look");
		Assert.Equal("Mivolor_Game", EngineHost.loadedLevel);
		Assert.Equal(1, Mivolor_Client.instance.levelOpen);
		Assert.Contains("sprite TutorialPanel (364, 150)", shown);
		Assert.Contains("sprite SolutionIcon ", shown);
	}
}
