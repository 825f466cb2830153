using System.IO;
using System.Linq;
using Xunit;

// The game's sound pool plays the level's sounds only while the sound switch is on.
public class SoundTests
{
	[Fact]
	public void TheSoundSwitchSilencesTheLevelsSounds()
	{
		Play.Level(1, 1);
		Play.Do("down", "wait 2");
		Assert.Contains(Play.printed, line => line.StartsWith("sound sound"));

		string prefs = Path.Combine(Path.GetTempPath(), "mivolor-sound-" + Path.GetRandomFileName());
		File.WriteAllText(prefs, "sfx\t0\n");
		Play.Level(1, 1, prefs);
		Play.Do("down", "wait 2", "right", "wait 12");
		Assert.DoesNotContain(Play.printed, line => line.StartsWith("sound sound"));
		Assert.Equal(2, Mivolor_Client.instance.GetStatusInt("last_level_pack_1"));
	}
}
