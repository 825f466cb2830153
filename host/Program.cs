// The host: plays Unity's part for the game's scripts. It registers the scenes and prefabs, starts
// the first scene and runs frames of 1/30 s, taking one typed command a line from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	const string Help = "commands: wait S | right | left | up | down | key NAME | click X Y | tap NAME | away S [music] | look | help | quit";

	public static void Main(string[] args)
	{
		// With no argument, the first scene run is the boot scene.
		string scene = "Mivolor_Start";
		// Default prefs file under the user's local application data folder; a later "--prefs
		// PATH" argument replaces it.
		PlayerPrefs.path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Mivolor", "prefs.txt");
		for (int i = 0; i < args.Length; i++)
		{
			// "--screen 480x320" sets width 480 and height 320. This runs before the command
			// loop's catch, so a missing or bad size ends the program.
			if (args[i] == "--screen") { string[] size = args[++i].Split('x'); Screen.width = int.Parse(size[0]); Screen.height = int.Parse(size[1]); }
			else if (args[i] == "--prefs") PlayerPrefs.path = args[++i];
			else scene = args[i];
		}
		// Scenes and prefabs have to be registered before the first scene starts, since they are
		// looked up by name.
		Register();
		EngineHost.Start(scene);
		Console.WriteLine(Help);
		string line;
		// End of input or "quit" ends the host. Blank lines are skipped, so Command always gets at
		// least one word.
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			if (line.Trim() != "")
				try { Console.WriteLine(Command(line.Trim())); }
				catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) { Console.WriteLine("an argument is missing or not a number: " + line.Trim() + "; " + Help); }
	}

	public static void Register()
	{
		// Scripts branch on the platform; every run reports OSXEditor.
		Application.platform = RuntimePlatform.OSXEditor;
		// Emptied first, so calling Register again doesn't keep earlier entries.
		Make.materials.Clear();
		Prefabs.Register();
		EngineHost.RegisterScene("Mivolor_Start", BootScene.Start);
		EngineHost.RegisterScene("Mivolor_Begin", () => BootScene.Begin(false));
		EngineHost.RegisterScene("Mivolor_Begin_retina", () => BootScene.Begin(true));
		EngineHost.RegisterScene("SN_2dAtlasPlayer", ToolScenes.AtlasPlayer);
		EngineHost.RegisterScene("SN_SwitchToRetina", ToolScenes.SwitchToRetina);
		EngineHost.RegisterScene("Mivolor_Game", GameScene.Build);
		EngineHost.RegisterPrefab("TwinsRate", GameScene.TwinsRate);
		EngineHost.RegisterPrefab("Twopical", () => GameScene.World("Twopical", 0));
		EngineHost.RegisterPrefab("Twacula", () => GameScene.World("Twacula", 0));
		EngineHost.RegisterPrefab("Twactory", () => GameScene.World("Twactory", 0.5f));
		EngineHost.RegisterScene("Mivolor_MainMenu", MainMenuScene.Build);
		EngineHost.RegisterScene("Mivolor_Credits", CreditsScene.Build);
		EngineHost.RegisterScene("Mivolor_Tutorial", TutorialScene.Build);
	}

	// runs one command and answers what it did
	public static string Command(string line)
	{
		// RemoveEmptyEntries stops repeated spaces from making empty words. A blank line would
		// leave no w[0].
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
			// InvariantCulture: "0.5" parses with a dot whatever the machine's locale.
			case "wait": EngineHost.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); return "ok";
			case "right": return Press(KeyCode.RightArrow);
			case "left": return Press(KeyCode.LeftArrow);
			case "up": return Press(KeyCode.UpArrow);
			case "down": return Press(KeyCode.DownArrow);
			case "key":
				KeyCode key;
				// The name must match a KeyCode member, and case counts.
				return Enum.TryParse(w[1], out key) ? Press(key) : "no such key: " + w[1];
			case "click": return Click(new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture), 0));
			case "tap":
				// A tap name may hold spaces; its words are joined back with single spaces.
				string name = string.Join(" ", w.Skip(1));
				// When names repeat, the first collider FindObjectsOfType returns is the one
				// tapped.
				Collider target = Tappable().FirstOrDefault(c => c.name == name);
				return target == null ? "nothing to tap named " + name : Click(ScreenPoint(Camera.main, target.transform));
			case "away": return Away(float.Parse(w[1], CultureInfo.InvariantCulture), w.Length > 2 && w[2] == "music");
			case "look": return Look();
			case "help": return Help;
			default: return "unknown command; " + Help;
		}
	}

	/// <summary>
	/// The key is down for exactly one frame, so GetKey sees it once.
	/// </summary>
	static string Press(KeyCode key)
	{
		EngineHost.SetKey(key, true);
		EngineHost.RunFrame();
		EngineHost.SetKey(key, false);
		return "ok";
	}

	/// <summary>
	/// Down on one frame and up on the next, so scripts see both the press and the release at the
	/// same point.
	/// </summary>
	static string Click(Vector3 at)
	{
		EngineHost.SetMouse(true, at);
		EngineHost.RunFrame();
		EngineHost.SetMouse(false, at);
		EngineHost.RunFrame();
		return string.Format(CultureInfo.InvariantCulture, "clicked {0:F0} {1:F0}", at.x, at.y);
	}

	// the player leaves the app for S seconds and comes back; on the phone its native side writes
	// meanwhile whether the player's own music (the iPod player) is playing
	static string Away(float seconds, bool music)
	{
		// The pause is sent, time runs, then MusicPlaying is written before the resume. A resume
		// handler that reads it later sees the new value.
		EngineHost.SendToEvery("OnApplicationPause", true);
		EngineHost.Run(seconds);
		PlayerPrefs.SetInt("MusicPlaying", music ? 1 : 0);
		EngineHost.SendToEvery("OnApplicationPause", false);
		return "ok";
	}

	// the buttons (layer 30) and the menu's covers (layer 12) on the screen, which a click reaches
	static Collider[] Tappable()
	{
		Camera cam = Camera.main;
		// Kept only when enabled, on layer 30 or carrying a cover script, and inside the screen.
		return ((Collider[])UnityEngine.Object.FindObjectsOfType(typeof(Collider)))
			.Where(c => c.enabled && (c.gameObject.layer == 30 || c.GetComponent(typeof(Mivolor_CoverScript)) != null) && OnScreen(ScreenPoint(cam, c.transform))).ToArray();
	}

	// where a transform stands on the screen; its world point where there is no camera
	static Vector3 ScreenPoint(Camera cam, Transform t)
	{
		// Without a main camera, the world point is used as the screen point.
		return cam == null ? t.position : cam.WorldToScreenPoint(t.position);
	}

	static bool OnScreen(Vector3 p)
	{
		// The edges count as on screen.
		return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
	}

	static string Look()
	{
		Camera cam = Camera.main;
		System.Text.StringBuilder s = new System.Text.StringBuilder("scene " + EngineHost.loadedLevel + "\n");
		Func<Transform, string> at = t => { Vector3 p = ScreenPoint(cam, t); return string.Format(CultureInfo.InvariantCulture, "({0:F0}, {1:F0})", p.x, p.y); };
		// a sprite scaled to nothing, or under a parent scaled to nothing, is not shown
		foreach (SN_2dSprite sprite in (SN_2dSprite[])UnityEngine.Object.FindObjectsOfType(typeof(SN_2dSprite)))
		{
			// Sprites scale in x and z, so a zero in either hides them. Y is not checked.
			if (sprite.renderer == null || !sprite.renderer.enabled || sprite.transform.lossyScale.x == 0 || sprite.transform.lossyScale.z == 0) continue;
			SN_2dSpriteFont letter = sprite as SN_2dSpriteFont;
			// A letter under another letter is skipped; only a text's first letter is listed, and
			// Text reads the rest.
			if (letter == null) s.AppendLine("sprite " + sprite.name + " " + at(sprite.transform) + " frame " + sprite.currentTile);
			else if (letter.transform.parent == null || letter.transform.parent.GetComponent(typeof(SN_2dSpriteFont)) == null)
				s.AppendLine("text \"" + Text(letter) + "\" " + at(letter.transform));
		}
		foreach (TextMesh text in (TextMesh[])UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
			s.AppendLine("text \"" + text.text + "\" " + at(text.transform));
		foreach (Collider c in Tappable()) s.AppendLine("button " + c.name + " " + at(c.transform));
		// TrimEnd drops the last newline.
		return s.ToString().TrimEnd();
	}

	// the letters of a text made by the sprite library hang under its first letter; read line by line, left to right
	static string Text(SN_2dSpriteFont first)
	{
		// Sorted top line first, then left to right. Each letter's currentTile is cast to a char,
		// so tile 65 reads as 'A'.
		return new string(first.GetComponentsInChildren(typeof(SN_2dSpriteFont)).Cast<SN_2dSpriteFont>()
			.Where(l => l.renderer.enabled).OrderBy(l => -l.transform.position.y).ThenBy(l => l.transform.position.x).Select(l => (char)l.currentTile).ToArray());
	}
}
