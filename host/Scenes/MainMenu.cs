// The main menu scene: the intro, the menu buttons, the cover flow of the worlds and the level selection.
// Each part's clip brings it onto the screen played forwards and takes it off played backwards, as
// Mivolor_MainMenuAnim plays them; each part starts off the screen. The level slots fill the middle
// (rows at y 120, 40, -40), the covers' centres lie at y 0, the other buttons along the edges.
using UnityEngine;

public static class MainMenuScene
{
	public static void Build()
	{
		BootScene.Client();
		Make.Camera();
		Material atlas = Make.Material("GFX/MenuAtlas");
		SN_2dEngine engine = Make.Object<SN_2dEngine>("SN_2dEngine");
		engine.themeAtlas = new Mivolor_ThemeAtlas[0];
		engine.myAtlases = new[] { atlas };
		engine.myFonts = new[] { Make.Material("GFX/Font0") };
		// the game's atlases let go of their textures in the menu; the game scene puts them back
		Make.Object<SN_CleanMaterials>("SN_CleanMaterials").myMaterials = new[] { Make.Material("GameAtlas"), Make.Material("HUD"), Make.Material("Pickables"), Make.Material("Ghost") };

		SphereCollider finger = Make.Object<SphereCollider>("FingerCollider");
		finger.isTrigger = true;
		finger.transform.position = new Vector3(1000, 1000, 1000);

		Mivolor_MainMenuAnim menu = Make.Object<Mivolor_MainMenuAnim>("Mivolor_MainMenuAnim");
		menu.fingerCollider = finger.transform;
		menu.audioSource = menu.gameObject.AddComponent<AudioSource>();
		menu.audioSource.clip = new AudioClip { name = "MenuClick", length = 0.3f };
		menu.themeMusic = Make.Object<AudioSource>("ThemeMusic");
		menu.themeMusic.clip = new AudioClip { name = "MenuTheme", length = 60 };
		menu.themeMusic.loop = true;
		menu.worldColors = new[] { new Color(0.4f, 0.7f, 1f), new Color(0.3f, 0.2f, 0.5f), new Color(0.8f, 0.6f, 0.3f) };

		// the intro, played at once as Unity plays a scene's clips
		menu.camAnim = Intro("CameraAnim", "camera", 3);
		menu.floorAnim = Intro("Floor", "floor", 3);
		menu.yellowSprint = Intro("YellowSprint", "yellowsprint", 3);
		menu.logo = Intro("Logo", "logo", 3);
		menu.flasher1 = Intro("Flasher1", "flash", 1);
		menu.flasher2 = Intro("Flasher2", "flash", 1);
		menu.flash1 = menu.flasher1.AddComponent<MeshRenderer>();
		menu.flash2 = menu.flasher2.AddComponent<MeshRenderer>();
		menu.clouds = Intro("Clouds", "cloudmove", 20);
		menu.sky = Intro("Sky", "skymove", 20);
		menu.skyRenderer = menu.sky.AddComponent<MeshRenderer>();
		menu.skyRenderer.sharedMaterial = new Material { name = "Sky" };

		menu.iceTwin = Twin("IceTwin", "ice", "Idle3");
		menu.fireTwin = Twin("FireTwin", "fire", "Idle2");

		// the main menu: its clip ends with ReportEnd, which lets the menu take clicks
		menu.mainMenuAnim = Make.Object("MainMenu");
		Reporting(menu.mainMenuAnim, "mainMenu", 20);
		menu.mainMenuAnim.animation.Play("mainMenu");
		Transform main = menu.mainMenuAnim.transform;
		menu.playButFrame = Make.Object("PlayButFrame", main).transform;
		menu.playButFrame.position = new Vector3(0, -115, 0);
		Button("Scores", main, 2, new Vector3(-120, -115, 0), atlas);
		Button("Store", main, 3, new Vector3(120, -115, 0), atlas);
		Button("Facebook", main, 8, new Vector3(165, -135, 0), atlas);
		Button("Twitter", main, 9, new Vector3(215, -135, 0), atlas);
		// the testing-grounds button, hidden in the top-right corner: the finger collider entering it opens the tutorial
		BoxCollider testing = Make.Collider("TestingGrounds", main, new Vector3(215, 135, 0), new Vector3(40, 40, 10), 30);
		mivolor_hidden hidden = testing.gameObject.AddComponent<mivolor_hidden>();
		hidden.myCollider = testing;
		hidden.testWorld = true;
		OntoTheScreen(menu.mainMenuAnim, "mainMenu", new Vector3(0, -1000, 0));

		menu.musicSFX = Make.Object("MusicSFX");
		Reporting(menu.musicSFX, "musicSFX", 1);
		Button("Music", menu.musicSFX.transform, 6, new Vector3(-215, -135, 0), atlas);
		Button("Sound", menu.musicSFX.transform, 7, new Vector3(-165, -135, 0), atlas);
		menu.noMusic = Sign("NoMusic", menu.musicSFX.transform, new Vector3(-215, -135, -1), atlas);
		menu.noSFX = Sign("NoSound", menu.musicSFX.transform, new Vector3(-165, -135, -1), atlas);
		OntoTheScreen(menu.musicSFX, "musicSFX", new Vector3(0, -100, 0));

		menu.starSlot = Make.Object("StarSlot");
		menu.starSlot.transform.position = new Vector3(0, 135, 0);
		Make.Clip(menu.starSlot, "starslot", 1).clip.Scale(Vector3.zero, Vector3.one);

		BoxCollider back = Make.Collider("Back", null, new Vector3(-215, 135, 0), new Vector3(40, 40, 10), 30);
		Make.Clip(back.gameObject, "back", 1);
		Mivolor_BackButton backButton = back.gameObject.AddComponent<Mivolor_BackButton>();
		backButton.myCollider = back;
		backButton.mySprite = Make.Sprite("Back", back.transform, back.transform.position, 40, 40, atlas);
		menu.backBut = back.gameObject;
		menu.backHolder = back.transform;
		OntoTheScreen(back.gameObject, "back", new Vector3(0, 100, 0));

		// the level selection: a page of slots around (0, 40), the arrow to the next page on the right
		GameObject levels = Make.Object("LevelSelection");
		levels.transform.position = new Vector3(0, 40, 0);
		Reporting(levels, "levelselection", 1);
		menu.levelSelAnim = levels;
		menu.levelSelectionMenu = levels.AddComponent<Mivolor_LevelSelection>();
		Button("NextLevels", levels.transform, 5, new Vector3(215, 40, 0), atlas);
		OntoTheScreen(levels, "levelselection", new Vector3(0, -400, 0));

		// the cover flow: cover1 (world 2) in the middle, cover2 (world 1) on its left, cover3 (world 3) on its right,
		// as CoverFlow.Start lays them out before it slides world 1 to the middle; each cover is named after its first world
		CoverFlow flow = Make.Object<CoverFlow>("CoverFlow");
		Make.Clip(flow.gameObject, "CoverFlow", 3, (3f, "ReportEnd"));
		menu.coverFlowS = flow;
		menu.coverFlowAnim = flow.gameObject;
		flow.coverFlow = Make.Object("Covers", flow.transform).transform;
		flow.lockM = new MeshRenderer[3];
		flow.starlessM = new MeshRenderer[3];
		flow.giftM = new MeshRenderer[3];
		flow.slotM = new MeshRenderer[3];
		flow.nHolder = new Transform[3];
		Mivolor_CoverScript[] scripts = new Mivolor_CoverScript[3];
		SN_2dSprite[] sprites = new SN_2dSprite[3];
		int[] worlds = { 2, 1, 3 };
		for (int i = 0; i < 3; i++)
		{
			BoxCollider cover = Make.Collider("World" + worlds[i], flow.coverFlow, new Vector3((worlds[i] - 2) * 220, 0, 0), new Vector3(224, 134, 10), 12);
			Vector3 at = cover.transform.position;
			scripts[i] = cover.gameObject.AddComponent<Mivolor_CoverScript>();
			scripts[i].myCollider = cover.transform;
			scripts[i].myValue = worlds[i];
			sprites[i] = Make.Sprite("Cover", cover.transform, at + new Vector3(0, 0, 1), 224, 134, atlas);
			flow.lockM[i] = Sign("Lock", cover.transform, at + new Vector3(0, 10, -1), atlas);
			flow.slotM[i] = Sign("Slot", cover.transform, at + new Vector3(0, -45, -1), atlas);
			flow.starlessM[i] = Sign("Starless", cover.transform, at + new Vector3(90, 45, -1), atlas);
			flow.giftM[i] = Sign("Gift", cover.transform, at + new Vector3(-90, 45, -1), atlas);
			flow.nHolder[i] = Make.Object("Stars", cover.transform).transform;
			flow.nHolder[i].position = at + new Vector3(-12, -45, -2);
		}
		flow.cover1 = scripts[0].transform; flow.cover2 = scripts[1].transform; flow.cover3 = scripts[2].transform;
		flow.coverS1 = scripts[0]; flow.coverS2 = scripts[1]; flow.coverS3 = scripts[2];
		flow.coverSprite1 = sprites[0]; flow.coverSprite2 = sprites[1]; flow.coverSprite3 = sprites[2];
		flow.coverM1 = sprites[0].transform; flow.coverM2 = sprites[1].transform; flow.coverM3 = sprites[2].transform;
		OntoTheScreen(flow.gameObject, "CoverFlow", new Vector3(0, -320, 0));
	}

	// the clip moves the part from `off` its place to its place; the part starts off the screen
	static void OntoTheScreen(GameObject part, string clip, Vector3 off)
	{
		Vector3 place = part.transform.localPosition;
		part.animation[clip].clip.Move(place + off, place);
		part.transform.localPosition = place + off;
	}

	static GameObject Intro(string name, string clip, float length)
	{
		GameObject go = Make.Object(name);
		Make.Clip(go, clip, length);
		go.animation.Play(clip);
		return go;
	}

	static void Reporting(GameObject go, string clip, float length)
	{
		Make.Clip(go, clip, length, (length, "ReportEnd"));
		go.AddComponent<Mivolor_menuTransition>();
	}

	static GameObject Twin(string name, string twin, string otherIdle)
	{
		GameObject go = Make.Object(name);
		Make.Clip(go, twin + "TwinEntrance", 2.3f);
		Make.Clip(go, twin + "TwinIdle", 2).wrapMode = WrapMode.Loop;
		Make.Clip(go, twin + "Twin" + otherIdle, 1);
		Make.Clip(go, twin + "TwinExit", 1);
		return go;
	}

	static void Button(string name, Transform parent, int id, Vector3 position, Material atlas)
	{
		BoxCollider box = Make.Collider(name, parent, position, new Vector3(40, 40, 10), 30);
		Mivolor_menuButton button = box.gameObject.AddComponent<Mivolor_menuButton>();
		button.buttonId = id;
		button.myCollider = box;
		button.clickAnimation = true;
		button.mySprite = Make.Sprite(name, box.transform, position, 40, 40, atlas);
	}

	// a sign the scripts show and hide
	static MeshRenderer Sign(string name, Transform parent, Vector3 position, Material atlas)
	{
		MeshRenderer r = (MeshRenderer)Make.Sprite(name, parent, position, 40, 40, atlas).renderer;
		r.enabled = false;
		return r;
	}
}
