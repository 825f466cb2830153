using System.IO;
using System.Linq;
using Xunit;

// The game's sound pool plays the level's sounds only while the sound switch is on; the world's music
// gives way to the player's own music when the app comes back to the front.
public class SoundTests
{
	[Fact]
	public void TheSoundSwitchSilencesTheLevelsSounds()
	{
		Play.Level(1, 1);
		Play.Do("down", "wait 2");
		Assert.Contains(Play.printed, line => line.StartsWith("sound sound"));

		string prefs = Path.Combine(Path.GetTempPath(), "mivolor-sound-" + Path.GetRandomFileName());
		// sfx at 0 means the sound switch is off.
		File.WriteAllText(prefs, "sfx\t0\n");
		Play.Level(1, 1, prefs);
		Play.Do("down", "wait 2", "right", "wait 12");
		Assert.DoesNotContain(Play.printed, line => line.StartsWith("sound sound"));
		// The level is still won and saved while silent.
		Assert.Equal(2, Mivolor_Client.instance.GetStatusInt("last_level_pack_1"));
	}

	[Fact]
	public void BackInTheAppTheWorldMusicStopsWhileThePlayersOwnMusicPlays()
	{
		Mivolor_Client client = Play.Level(1, 1);
		// "away 5 music" comes back with the player's own music playing; "away 5" comes back
		// without it.
		Play.Do("away 5 music", "wait 2");
		Assert.False(client.worldMusic.isPlaying);
		Assert.True(client.iPodPlaying);
		// Cleared so the TwopicalMusic check sees only what plays after the second return.
		Play.printed.Clear();
		Play.Do("away 5", "wait 2");
		Assert.True(client.worldMusic.isPlaying);
		Assert.False(client.iPodPlaying);
		Assert.Contains("sound TwopicalMusic", Play.printed);
	}

	[Fact]
	public void ASoundAskedForWhileEveryVoiceIsBusyPlaysOnceOneIsFree()
	{
		Play.Level(1, 1);
		// Ten requests at once keep every voice busy into the next move.
		for (int i = 0; i < 10; i++) SN_2dAudio.instance.PlaySound(5);
		Play.Do("up", "wait 4");
		Play.printed.Clear();
		Play.Do("down", "wait 1");
		Assert.Contains("sound sound0", Play.printed);
	}
}
