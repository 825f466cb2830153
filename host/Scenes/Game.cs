// The game scene: the sprite engine with the game's atlases, the board's builder, the twins, the
// level's HUD (undo, pause, stars), the pause menu, the solution timer and rating popups and the
// level-clear screen; and the prefabs it loads: the rating popup's twins and the world backgrounds.
// The HUD hangs under the camera, which the builder centres on each board. Awakes run in creation
// order, so each script comes after the instances its Awake reads.
using UnityEngine;

public static class GameScene
{
	public static void Build()
	{
		// started here directly: the boot scene's client and, as its InGame does, the world's background
		Mivolor_Client client = BootScene.Client();
		// Client returns null where an earlier scene's client is kept, so only a client made just
		// now is given the Twopical background; a kept client keeps the background it already has.
		if (client != null)
		{
			GameObject bg = (GameObject)Object.Instantiate(Resources.Load("Twopical", typeof(GameObject)));
			bg.name = "Twopical";
			Mivolor_WorldBG world = bg.GetComponent<Mivolor_WorldBG>();
			// The background's transform and music go to the client, then its renderer, both read
			// from the prefab's Mivolor_WorldBG.
			client.WorldBG(bg.transform, world.myMusic);
			client.SaveRenderer(world.thisRenderer);
		}

		// The camera's transform is the HUD's parent, so everything hung under hud moves with the
		// camera.
		Transform hud = Make.Camera().transform;

		// Engine returns the five atlases in the order GameAtlas, Tiles, HUD, Pickables, Ghost, so
		// atlases[2] below is always the HUD material.
		Material[] atlases = Engine();

		// The dark layer hangs under the HUD at z -4, with a blank material named Black and a
		// half-second fade clip.
		Mivolor_DarkLayer dark = Make.Object<Mivolor_DarkLayer>("Mivolor_DarkLayer", hud);
		dark.myGo = Make.Object("DarkLayer", dark.transform);
		dark.myGo.transform.position = new Vector3(0, 0, -4);
		dark.myRenderer = dark.myGo.AddComponent<MeshRenderer>();
		dark.myRenderer.sharedMaterial = new Material { name = "Black" };
		Make.Clip(dark.myGo, "blackFadeIn", 0.5f);

		Make.Object<Mivolor_Score>("Mivolor_Score");
		Make.Object<Mivolor_FXManager>("Mivolor_FXManager");
		// The undo is made now but wired to the game god only once the god exists further down.
		Mivolor_Undo undo = Make.Object<Mivolor_Undo>("Mivolor_Undo");

		// the in-level tutorial panel, off the screen until a level with a tutorial places it
		Mivolor_Tutorial tutorial = Make.Object<Mivolor_Tutorial>("Mivolor_Tutorial");
		// At x 2000 the panel is far past the camera's view, whose 480-unit width reaches only to
		// x 240 on each side.
		tutorial.transform.position = new Vector3(2000, 0, 0);
		// The panel's sprite sits at z 10, one layer behind the tutorial's arrows at z 5.
		Make.Sprite("TutorialPanel", tutorial.transform, new Vector3(2000, 0, 10), 150, 200, atlases[2]);

		// Twins comes before Board, because Board writes the builder and its folders into the
		// twins.
		Mivolor_TwinController twins = Twins();
		twins.loading = Make.Sprite("Loading", hud, new Vector3(190, -140, -5), 80, 20, atlases[2]).gameObject;
		// The loading sprite starts with its renderer off and its clip loops once played.
		twins.loading.renderer.enabled = false;
		Make.Clip(twins.loading, "loading", 1).wrapMode = WrapMode.Loop;
		twins.skipGameObject = Make.Object("SkipView", hud);
		Make.Clip(twins.skipGameObject, "skipView", 1);
		twins.skipTransform = twins.skipGameObject.transform;
		twins.go = Make.Object("Go", hud);
		Make.Clip(twins.go, "go", 1);
		// The arrows' object carries two clips, and the first is started at once.
		twins.tutorialArrows = true;
		twins.tutorialArrowAnim = Make.Object("TutorialArrows", tutorial.transform);
		Make.Clip(twins.tutorialArrowAnim, "arrowTutorial", 1);
		Make.Clip(twins.tutorialArrowAnim, "arrowTutorial2", 1);
		twins.tutorialArrowAnim.animation.Play("arrowTutorial");
		// The arrows sit at x 1980 and 2020, beside the tutorial panel at 2000, so they stay off
		// the screen along with it.
		twins.tutorialArrow1 = Shape("TutorialArrow1", twins.tutorialArrowAnim.transform, new Vector3(1980, 40, 5), atlases[2]);
		twins.tutorialArrow2 = Shape("TutorialArrow2", twins.tutorialArrowAnim.transform, new Vector3(2020, 40, 5), atlases[2]);
		twins.undoPauseAnim = Make.Object("UndoPauseTutorial", hud);
		Make.Clip(twins.undoPauseAnim, "undoPause", 1);
		twins.undoTutorial = Shape("UndoTutorial", twins.undoPauseAnim.transform, new Vector3(190, 100, -3), atlases[2]);
		twins.pauseTutorial = Shape("PauseTutorial", twins.undoPauseAnim.transform, new Vector3(-190, 100, -3), atlases[2]);
		twins.solutionTutorial = Shape("SolutionTutorial", twins.undoPauseAnim.transform, new Vector3(-140, 100, -3), atlases[2]).gameObject;
		twins.starlessLevel1 = Shape("StarlessLevel1", hud, new Vector3(0, 100, -3), atlases[2]);
		// The starless sign starts hidden.
		twins.starlessLevel1.enabled = false;

		Mivolor_LevelBuilder builder = Board(twins, hud);

		// The god is made after the builder and the finger collider it is given, then set on the
		// undo made earlier.
		Mivolor_GameGod god = Make.Object<Mivolor_GameGod>("Mivolor_GameGod");
		undo.gameGod = god;
		god.levelBuilder = builder;
		god.fingerCollider = Finger();

		// The pause menu's clip, its board at z -8 and its buttons at z -10 all sit under one HUD
		// object, with button ids 3, 4, 5, 8 and 9.
		god.pauseAnim = Make.Object("PauseMenu", hud);
		god.pauseMenu = god.pauseAnim.transform;
		Make.Clip(god.pauseAnim, "pauseMenu", 0.5f);
		Make.Sprite("PauseBoard", god.pauseMenu, new Vector3(0, 0, -8), 240, 220, atlases[2]);
		Button("Resume", 3, god.pauseMenu, new Vector3(0, 60, -10), atlases[2]);
		Button("Restart", 4, god.pauseMenu, new Vector3(0, 10, -10), atlases[2]);
		Button("Menu", 5, god.pauseMenu, new Vector3(0, -40, -10), atlases[2]);
		Button("Skip", 8, god.pauseMenu, new Vector3(-80, -90, -10), atlases[2]);
		Button("Solution", 9, god.pauseMenu, new Vector3(80, -90, -10), atlases[2]);

		god.solutionIcon = Make.Sprite("SolutionIcon", hud, new Vector3(-160, 128, -2), 30, 30, atlases[2]).gameObject;
		// The cast holds because every sprite comes from the SN_Sprite prefab, which Prefabs gives
		// a MeshRenderer.
		god.solutionIconRenderer = (MeshRenderer)god.solutionIcon.renderer;
		Make.Clip(god.solutionIcon, "solutionIcon", 1);
		// The level holder's sprite at x -170 lies 30 units right of its adjusting parent at x
		// -200.
		god.levelAdjustTransform = Make.Object("LevelAdjust", hud).transform;
		god.levelAdjustTransform.position = new Vector3(-200, 0, -5);
		god.levelSprite = Make.Sprite("LevelHolder", god.levelAdjustTransform, new Vector3(-170, 0, -5), 60, 24, atlases[2]).gameObject;
		Make.Clip(god.levelSprite, "levelHolder", 2);

		// The timer popup's board and OK button (id 10) lie at z -12 and -13, in front of the
		// pause menu's -8 and -10.
		god.timerPopUp = Make.Object("TimerPopup", hud);
		god.timerPopUp.transform.position = new Vector3(0, 0, -12);
		Make.Clip(god.timerPopUp, "popup", 0.5f);
		Make.Sprite("TimerBoard", god.timerPopUp.transform, new Vector3(0, 0, -12), 240, 160, atlases[2]);
		god.solTimerPos = Make.Object("TimerDigits", god.timerPopUp.transform).transform;
		god.solTimerPos.position = new Vector3(0, 20, -13);
		Button("TimerOK", 10, god.timerPopUp.transform, new Vector3(0, -50, -13), atlases[2]);

		// The rating popup is built like the timer's, with three buttons 90 units apart holding
		// ids 11, 12 and 13.
		god.ratepopup = Make.Object("RatePopup", hud);
		god.ratepopup.transform.position = new Vector3(0, 0, -12);
		Make.Clip(god.ratepopup, "ratePopup", 0.5f);
		Make.Sprite("RateBoard", god.ratepopup.transform, new Vector3(0, 0, -12), 300, 200, atlases[2]);
		Button("Rate", 11, god.ratepopup.transform, new Vector3(-90, -60, -13), atlases[2]);
		Button("Later", 12, god.ratepopup.transform, new Vector3(0, -60, -13), atlases[2]);
		Button("Never", 13, god.ratepopup.transform, new Vector3(90, -60, -13), atlases[2]);

		LevelClear(hud, atlases[2]);

		// saved hidden in the scene
		twins.undoPauseAnim.SetActiveRecursively(false);
		// Both are hidden only after every reference into them is set; SetActiveRecursively
		// switches off their children too.
		god.ratepopup.SetActiveRecursively(false);
	}

	// the sprite engine and the sound pool; the atlases: textures from GFX/ by SN_2dSelectGFX, the tiles' from GFX/ThemeAtlas/ by the world's theme
	internal static Material[] Engine()
	{
		// Six holders are made; the first five are the atlases, and Font0 at index 5 is kept apart
		// as the font.
		GameObject holders = Make.Object("Atlases");
		Material[] atlases = new Material[5];
		Renderer[] holding = new Renderer[6];
		string[] names = { "GameAtlas", "Tiles", "HUD", "Pickables", "Ghost", "Font0" };
		for (int i = 0; i < names.Length; i++)
		{
			holding[i] = Make.Object<MeshRenderer>(names[i], holders.transform);
			holding[i].sharedMaterial = Make.Material(names[i]);
			// Make.Material caches by name, so a later call with any of these names returns the
			// same material instance.
			if (i < 5) atlases[i] = holding[i].sharedMaterial;
		}
		// SN_2dSelectGFX gets every holder except Tiles (indices 0, 2, 3, 4, 5); Tiles gets the
		// theme atlas instead.
		holders.AddComponent<SN_2dSelectGFX>().materialHolders = new[] { holding[0], holding[2], holding[3], holding[4], holding[5] };
		Mivolor_ThemeAtlas theme = holding[1].gameObject.AddComponent<Mivolor_ThemeAtlas>();
		theme.materialHolder = holding[1];

		SN_2dEngine engine = Make.Object<SN_2dEngine>("SN_2dEngine");
		engine.themeAtlas = new[] { theme };
		engine.myAtlases = atlases;
		engine.myFonts = new[] { holding[5].sharedMaterial };
		// Twenty half-second clips, named sound0 to sound19.
		engine.audioClips = Make.Sounds(20);
		Make.Object<SN_2dAudio>("SN_2dAudio");
		return atlases;
	}

	// the twins' controller with what both board scenes give it
	internal static Mivolor_TwinController Twins()
	{
		Mivolor_TwinController twins = Make.Object<Mivolor_TwinController>("Mivolor_TwinController");
		// The masks are bit sets of layers: ice holds 8, 9, 12 and 13 (256 + 512 + 4096 + 8192 =
		// 13056), and fire swaps layer 9 for layer 10 (13568).
		twins.iceLayer = 1 << 8 | 1 << 9 | 1 << 12 | 1 << 13;
		twins.fireLayer = 1 << 8 | 1 << 10 | 1 << 12 | 1 << 13;
		twins.twinSpeed = 0.5f;
		twins.fireParticles1 = Make.Object<ParticleEmitter>("FireParticles1");
		twins.fireParticles2 = Make.Object<ParticleEmitter>("FireParticles2");
		twins.iceParticles = Make.Object<ParticleEmitter>("IceParticles");
		return twins;
	}

	// the board: tiles under the sprites' folder, colliders beside it (ChangeLevel remakes both there)
	internal static Mivolor_LevelBuilder Board(Mivolor_TwinController twins, Transform hud)
	{
		Mivolor_LevelBuilder builder = Make.Object<Mivolor_LevelBuilder>("Mivolor_LevelBuilder");
		GameObject board = Make.Object("Board");
		builder.spritesFolder = Make.Object("Sprites", board.transform).transform;
		// Tiles is a child of Sprites, while Colliders is a sibling of Sprites under Board.
		builder.tilesFolder = Make.Object("Tiles", builder.spritesFolder).transform;
		builder.collidersFolder = Make.Object("Colliders", board.transform).transform;
		// Layers 9, 10 and 12, so 512 + 1024 + 4096 = 5632.
		builder.movableObjects = 1 << 9 | 1 << 10 | 1 << 12;
		builder.ready = Make.Object("Ready", hud);
		Make.Clip(builder.ready, "Readyyy", 1.5f);
		builder.starParticles = new ParticleEmitter[3];
		for (int i = 0; i < 3; i++)
		{
			// each shows the star's frame of the pickables atlas
			builder.starParticles[i] = Make.Object<ParticleEmitter>("StarParticles" + (i + 1));
			// Because of the cache, this is the same Pickables material that Engine already
			// returned as atlases[3] when Engine runs first.
			builder.starParticles[i].gameObject.AddComponent<MeshRenderer>().sharedMaterial = Make.Material("Pickables");
			SN_ParticlesUV uv = builder.starParticles[i].gameObject.AddComponent<SN_ParticlesUV>();
			uv.offsetUV = new Vector2(0, 96);
			uv.scaleUV = new Vector2(32, 32);
		}

		// The twins share the builder's own folders rather than getting folders of their own.
		twins.levelBuilder = builder;
		twins.spritesFolder = builder.spritesFolder;
		twins.collidersFolder = builder.collidersFolder;
		return builder;
	}

	// the finger collider that a click puts on the button it hits
	internal static Transform Finger()
	{
		SphereCollider finger = Make.Object<SphereCollider>("FingerCollider");
		finger.isTrigger = true;
		// Parked at (1000, 1000, 0), far from every button of the HUD.
		finger.transform.position = new Vector3(1000, 1000, 0);
		return finger.transform;
	}

	// the level-clear screen: its clip's events count the score up and show the stars in turn
	static void LevelClear(Transform hud, Material atlas)
	{
		Mivolor_LevelClear clear = Make.Object<Mivolor_LevelClear>("Mivolor_LevelClear", hud);
		clear.transform.position = new Vector3(0, 0, -20);
		// The clip runs 20.5 seconds and fires its events in the order of their times, the last at
		// 20 seconds.
		Make.Clip(clear.gameObject, "levelClear", 20.5f,
			(0.5f, "GoToScoreMoves"), (6, "CheckStar1"), (6.5f, "CheckStar2"), (7, "CheckStar3"), (7.25f, "CheckIfBestSolution"),
			(7.5f, "GoToScoreStars"), (13.5f, "CheckIfBonus"), (14, "GoToScoreBonus"), (19.5f, "SeeIfNewScore"), (20, "ShowPullTab"));
		Transform t = clear.transform;
		// Every part of the screen is gathered here and stored as myChildren at the end.
		System.Collections.Generic.List<GameObject> shown = new System.Collections.Generic.List<GameObject>();
		shown.Add(Make.Sprite("LevelClearBoard", t, new Vector3(0, 0, -20), 300, 240, atlas).gameObject);
		clear.filledStars = new MeshRenderer[3];
		for (int i = 0; i < 3; i++)
		{
			// The stars are spaced 50 units apart: i = 0, 1, 2 give x -50, 0 and 50.
			clear.filledStars[i] = Shape("FilledStar" + (i + 1), t, new Vector3(-50 + 50 * i, 70, -22), atlas);
			shown.Add(clear.filledStars[i].gameObject);
		}
		clear.nMoves = Make.Object<TextMesh>("Moves", t);
		clear.nMoves.transform.position = new Vector3(60, 30, -22);
		shown.Add(clear.nMoves.gameObject);
		clear.scoreHolder = Make.Object("ScoreDigits", t).transform;
		clear.scoreHolder.position = new Vector3(0, -10, -22);
		clear.bestSolution = Shape("BestSolution", t, new Vector3(-100, 30, -22), atlas);
		clear.bonus = Shape("TimeBonus", t, new Vector3(100, -10, -22), atlas);
		clear.shine1 = Shape("Shine1", t, new Vector3(80, 0, -21), atlas);
		clear.shine2 = Shape("Shine2", t, new Vector3(120, 0, -21), atlas);
		clear.shine3 = Shape("Shine3", t, new Vector3(80, -20, -21), atlas);
		clear.shine4 = Shape("Shine4", t, new Vector3(120, -20, -21), atlas);
		clear.newScoreItem = Shape("NewScore", t, new Vector3(0, 20, -22), atlas);
		// These parts start with their renderers off but are still listed among the children.
		foreach (MeshRenderer r in new[] { clear.bestSolution, clear.bonus, clear.shine1, clear.shine2, clear.shine3, clear.shine4, clear.newScoreItem })
		{
			r.enabled = false;
			shown.Add(r.gameObject);
		}
		clear.solutionParticles = Make.Object<ParticleEmitter>("SolutionParticles", t);
		clear.solutionParticle = clear.solutionParticles.gameObject;
		// Each button adds both its collider and its sprite to the children.
		shown.AddRange(Button("Retry", 6, t, new Vector3(-80, -90, -22), atlas));
		shown.AddRange(Button("Next", 7, t, new Vector3(80, -90, -22), atlas));
		clear.myChildren = shown.ToArray();
	}

	// a button of the level's menus: a collider on layer 30 that the finger collider enters, its sprite on it
	static GameObject[] Button(string name, int id, Transform parent, Vector3 position, Material atlas)
	{
		// The collider is 60 x 36 on layer 30, and its sprite lies one unit further along z at the
		// same x and y.
		BoxCollider box = Make.Collider(name, parent, position, new Vector3(60, 36, 10), 30);
		Mivolor_igButton button = box.gameObject.AddComponent<Mivolor_igButton>();
		button.buttonId = id;
		button.mySprite = Make.Sprite(name + "Sprite", box.transform, position + new Vector3(0, 0, 1), 60, 36, atlas);
		return new[] { box.gameObject, button.mySprite.gameObject };
	}

	// a piece of the scene's art that the scripts switch on and off by its renderer
	static MeshRenderer Shape(string name, Transform parent, Vector3 position, Material atlas)
	{
		// Every shape is a 30 x 30 sprite; the cast holds for the same reason as for the solution
		// icon.
		return (MeshRenderer)Make.Sprite(name, parent, position, 30, 30, atlas).renderer;
	}

	// the rating popup's twins
	public static GameObject TwinsRate()
	{
		GameObject go = Make.Object("TwinsRate");
		// The rotation is the one Prefabs gives its sprites, so this quad faces the camera the
		// same way, scaled to 120 x 80 with an empty mesh.
		go.transform.localEulerAngles = new Vector3(90, 90, 270);
		go.transform.localScale = new Vector3(120, 1, 80);
		go.AddComponent<MeshFilter>().sharedMesh = new Mesh();
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "TwinsRate" };
		go.AddComponent<SN_2dSprite>();
		return go;
	}

	// a world's background (themes 1, 2, 3): kept from level to level, with its music and its clip
	public static GameObject World(string name, float speed)
	{
		GameObject go = Make.Object(name);
		Mivolor_WorldBG world = go.AddComponent<Mivolor_WorldBG>();
		world.myMusic = Make.Object<AudioSource>("Music", go.transform);
		// The music is a 120-second looping clip named after the world.
		world.myMusic.clip = new AudioClip { name = name + "Music", length = 120 };
		world.myMusic.loop = true;
		world.thisRenderer = Make.Object<MeshRenderer>("Background", go.transform);
		// The background sits 150 units behind the world's origin, and its still parts sit at 140,
		// in front of it.
		world.thisRenderer.transform.localPosition = new Vector3(0, 0, 150);
		world.thisRenderer.sharedMaterial = Make.Material(name);
		// its still parts, made one mesh by CombineMeshes when the background starts
		GameObject still = Make.Object("StillParts", go.transform);
		for (int i = 0; i < 2; i++)
		{
			GameObject part = Make.Object("Part" + i, still.transform);
			// The two parts land at x -120 and 120 (i = 0 and 1), sharing the background's
			// material.
			part.transform.localPosition = new Vector3(i * 240 - 120, -120, 140);
			part.transform.localScale = new Vector3(200, 1, 80);
			part.AddComponent<MeshFilter>().sharedMesh = Prefabs.Quad();
			part.AddComponent<MeshRenderer>().sharedMaterial = world.thisRenderer.sharedMaterial;
		}
		still.AddComponent<CombineMeshes>();
		world.animationGO = Make.Object("Animation", go.transform);
		// The clip is named after the lowered world name and loops every 20 seconds.
		Make.Clip(world.animationGO, name.ToLower(), 20).wrapMode = WrapMode.Loop;
		// A speed of 0 leaves the clip without a BGanimSpeed.
		if (speed != 0)
		{
			BGanimSpeed turbine = world.animationGO.AddComponent<BGanimSpeed>();
			turbine.animationName = name.ToLower();
			turbine.animationSpeed = speed;
		}
		return go;
	}
}
