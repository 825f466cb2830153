/*
 * Builds sprites, buttons, text and meshes through the main menu's SN_2dEngine after a normal
 * boot, and feeds hand-made atlas and font text straight to the two readers. The wait commands let
 * the engine's per-frame updates and tweens run. After that the tests read transforms, mesh uvs
 * and vertices, scale2d and currentTile. In the text layouts a screen x of 100 puts the first
 * letter at a world x of -128.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The sprite library as the main menu's engine holds it: the menu atlas and font 0 (12 wide, advance 12).
public class SpriteLibraryTests
{
	/// <summary>
	/// Twenty seconds take the boot to the main menu, whose engine holds the menu atlas and font 0.
	/// </summary>
	static SN_2dEngine MenuEngine()
	{
		Play.Start();
		Play.Do("wait 20");
		return SN_2dEngine.instance;
	}

	static float[] Letters(SN_2dFont text)
	{
		// Only enabled letters count, so slots that a string leaves unused are skipped.
		return text.myChars.Where(c => c.renderer.enabled).Select(c => c.transform.position.x).ToArray();
	}

	[Fact]
	public void TextIsLaidOutFromTheFontsAdvancesAlignedAndChanged()
	{
		SN_2dEngine engine = MenuEngine();
		// The last argument is the number of letter slots; with 2, the third letter of "777" is
		// never shown.
		SN_2dFont left = engine.CreateFontText(new Vector2(100, 200), 0, "12*", 50, "left", 5);
		SN_2dFont right = engine.CreateFontText(new Vector2(100, 200), 0, "12*", 50, "right", 5);
		SN_2dFont centre = engine.CreateFontText(new Vector2(100, 200), 0, "12*", 50, "center", 5);

		// Letters are 12 apart. Right alignment puts each letter 36 (three advances) left of the
		// left layout, and centring puts it 24 left.
		Assert.Equal(new float[] { -128, -116, -104 }, Letters(left));
		Assert.Equal(new float[] { -164, -152, -140 }, Letters(right));
		Assert.Equal(new float[] { -152, -140, -128 }, Letters(centre));
		// A glyph's tile index is its character code.
		Assert.Equal(new[] { '1', '2', '*' }, left.myChars.Take(3).Select(c => (char)c.currentTile));
		Assert.Equal(40, left.myChars[0].transform.position.y);

		// A shorter text keeps the first letter at the same x and disables the rest.
		left.ChangeText("7");
		Assert.Equal(new float[] { -128 }, Letters(left));
		Assert.Equal('7', (char)left.myChars[0].currentTile);
	}

	[Fact]
	public void ASpriteButtonIsClickedAndUnclickedThroughItsCollider()
	{
		SN_2dEngine engine = MenuEngine();
		SN_2dSpriteButton button = engine.CreateSpriteButton(new Vector2(400, 60), 0, "PlayBut", 80, 1);
		RaycastHit hit;
		// The mask 1 << 30 limits the ray to layer 30. The first point is inside the button's
		// collider and the second is outside it.
		Assert.True(Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(400 + 60, 60 + 30, 0)), out hit, 1000, 1 << 30));
		Assert.False(Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(400 + 70, 60, 0)), out hit, 1000, 1 << 30));
		Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(400, 60, 0)), out hit, 1000, 1 << 30);
		SN_2dSpriteButtonCollider touched = (SN_2dSpriteButtonCollider)hit.collider.GetComponent(typeof(SN_2dSpriteButtonCollider));
		Assert.Same(button, touched.theSprite);

		touched.Click();
		Assert.True(button.IsClicked());
		touched.Unclick();
		Assert.False(button.IsClicked());
		// Once Clickable(false) is set, a click on the collider no longer marks the button
		// clicked.
		button.Clickable(false);
		touched.Click();
		Assert.False(button.IsClicked());
	}

	[Fact]
	public void AShakeSwingsTheCameraLessEachFrameAndLeavesItWhereItWas()
	{
		SN_2dEngine engine = MenuEngine();
		Transform cam = Camera.main.transform;
		Vector3 start = cam.position;
		engine.CameraShake(new Vector3(1, 0, 0), 10, 0.2f);
		List<float> swings = new List<float>();
		// The loop records x each frame until the camera is back at its start after at least one
		// frame, or until 200 frames have run.
		for (int i = 0; i < 200 && (swings.Count == 0 || cam.position != start); i++)
		{
			Play.Do("wait 0.0334");
			swings.Add(cam.position.x - start.x);
		}
		// The first swing is the full 10 within 3 decimals. The next swings change sign and
		// shrink, and the camera ends exactly where it started before 200 frames.
		Assert.Equal(10, swings[0], 3);
		Assert.True(swings[1] < 0 && swings[2] > 0 && Mathf.Abs(swings[2]) < Mathf.Abs(swings[1]));
		Assert.Equal(start, cam.position);
		Assert.True(swings.Count < 200);
	}

	[Fact]
	public void CombinedObjectsBecomeOneMeshOfTheirParts()
	{
		SN_2dEngine engine = MenuEngine();
		SN_2dSprite a = engine.CreateSprite(new Vector2(100, 100), 0, "PlayBut", 10, true);
		SN_2dSprite b = engine.CreateSprite(new Vector2(300, 100), 0, "LevelSlot", 10, true);
		engine.CombineObjects(new[] { a.gameObject, b.gameObject }, "Combined", false);
		// One short wait runs a frame before the combined mesh is read.
		Play.Do("wait 0.1");

		GameObject combined = GameObject.Find("Combined");
		Mesh mesh = ((MeshFilter)combined.GetComponent(typeof(MeshFilter))).mesh;
		// The two quads give 4 + 4 vertices, and each quad's two triangles use 0,1,2 and 0,2,3
		// offset by its first vertex.
		Assert.Equal(8, mesh.vertices.Length);
		Assert.Equal(new[] { 0, 1, 2, 0, 2, 3, 4, 5, 6, 4, 6, 7 }, mesh.triangles);
		Assert.Equal(new[] { -76f, -204f, -204f, -76f }, mesh.vertices.Take(4).Select(v => v.x));
		Assert.Equal(new[] { 28f, 92f }, mesh.vertices.Skip(4).Select(v => Mathf.Round(v.x)).Distinct().OrderBy(x => x));
		// The source objects are deactivated once their quads are in the combined mesh.
		Assert.False(a.gameObject.active);
		Assert.False(b.gameObject.active);
	}

	[Fact]
	public void TheAtlasPlayerStepsThroughTheFramesASecondApart()
	{
		Play.Start("SN_2dAtlasPlayer");
		// After 1.2 s a right press steps to frame 1. The right and left pressed at once right
		// after it are ignored, because less than a second has passed. After 1.1 s more, left
		// steps back to 0.
		Play.Do("wait 1.2", "right");
		Assert.Contains("frame 1", Play.Do("look"));
		Play.Do("right", "left");
		Assert.Contains("frame 1", Play.Do("look"));
		Play.Do("wait 1.1", "left");
		Assert.Contains("frame 0", Play.Do("look"));
	}

	[Fact]
	public void TheAtlasPlayerStopsAtTheAtlasFirstAndLastFrames()
	{
		Play.Start("SN_2dAtlasPlayer");
		Play.Do("wait 1.2", "left");
		Assert.Contains("frame 0", Play.Do("look"));
		SN_2dAtlasPlayer player = (SN_2dAtlasPlayer)Object.FindObjectsOfType(typeof(SN_2dAtlasPlayer))[0];
		// 330 is shown and 331 is refused, so stepping past the atlas's last frame keeps the last
		// one.
		player.NextTile(330);
		player.NextTile(331);
		Assert.Contains("frame 330", Play.Do("look"));
	}

	[Fact]
	public void TheRetinaStartPutsTheRetinaTexturesOnTheGameMaterials()
	{
		Play.Start("SN_SwitchToRetina");
		SN_SwitchToRetina retina = (SN_SwitchToRetina)Object.FindObjectsOfType(typeof(SN_SwitchToRetina))[0];
		// The retina texture is put on the existing material, whose name stays unchanged.
		Assert.Same(Resources.Load("GFX/Retina/GameAtlas", typeof(Texture2D)), retina.gameMaterials[0].mainTexture);
		Assert.Equal("GameAtlas", retina.gameMaterials[0].name);
		Play.Do("wait 1");
		Assert.Contains("scene Mivolor_Begin_retina", Play.printed);
		Assert.True(Mivolor_Client.instance.retina);
	}

	// a Zwoptex frame as the atlases write it
	static string Frame(string name, int x, int y, string offsetX)
	{
		// Every frame is 64x64 with offsetY 0. offsetX is passed as text so the test can check how
		// the decimal is parsed.
		return "<key>" + name + ".png</key><dict><key>x</key><integer>" + x + "</integer><key>y</key><integer>" + y + "</integer><key>width</key><integer>64</integer><key>height</key><integer>64</integer><key>offsetX</key><real>" + offsetX + "</real><key>offsetY</key><real>0</real></dict>\n";
	}

	static SN_2dZwopReader Atlas(int size, string frames)
	{
		SN_2dZwopReader reader = new SN_2dZwopReader();
		// The frames dict is followed by the texture size, which the reader gets from the same
		// text.
		reader.ZwopRead(new TextAsset { name = "Test", text = "<plist version=\"1.0\">\n<dict>\n<key>frames</key>\n<dict>\n" + frames + "</dict>\n<key>texture</key>\n<dict>\n<key>width</key><integer>" + size + "</integer>\n<key>height</key><integer>" + size + "</integer>\n</dict>\n</dict>\n</plist>\n" });
		return reader;
	}

	[Fact]
	public void AnAtlasIsReadWhateverItsSizeAndTheNumberFormatOfThePlace()
	{
		// Frames are given in the order A, C, B. The names come out sorted, and the rects follow
		// the names. The y of 1100 lies above 1024, so a 2048 atlas is needed.
		SN_2dZwopReader big = Atlas(2048, Frame("A", 0, 0, "0") + Frame("C", 100, 1100, "0") + Frame("B", 0, 1100, "0"));
		Assert.Equal(new[] { "A", "B", "C" }, big.names);
		Assert.Equal(new float[] { 0, 1100, 1100 }, big.tileRect.Select(r => r.y));
		Assert.Equal(new float[] { 0, 0, 100 }, big.tileRect.Select(r => r.x));

		CultureInfo culture = CultureInfo.CurrentCulture;
		// In a culture where the comma is the decimal point, "0.5" must still read as 0.5. The
		// finally block restores the culture.
		CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma;
		try
		{
			Assert.Equal(0.5f, Atlas(256, Frame("A", 0, 0, "0.5")).offSets[0].x);
		}
		finally { CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void AFontFileIsReadWithEveryCharItCounts()
	{
		SN_2dFontReader reader = new SN_2dFontReader();
		// Font text with two chars, space (32) and A (65). The arrays keep them in file order.
		reader.FontRead(new TextAsset { name = "Test", text = "info face=\"Test\" size=16\ncommon lineHeight=16 base=13 scaleW=256 scaleH=128 pages=1 packed=0\npage id=0 file=\"Test.png\"\nchars count=2\n"
			+ "char id=32 x=0 y=0 width=0 height=0 xoffset=0 yoffset=13 xadvance=8 page=0 chnl=0\n"
			+ "char id=65 x=16 y=0 width=12 height=16 xoffset=0 yoffset=0 xadvance=12 page=0 chnl=0\n" });
		Assert.Equal(new[] { 32, 65 }, reader.myId);
		Assert.Equal(new[] { 8, 12 }, reader.myXAdvance);
		Assert.Equal(16, reader.myRect[1].x);
		// The space's advance is also kept on its own as spaceXAdvance.
		Assert.Equal(8, reader.spaceXAdvance);
	}

	[Fact]
	public void TextIsLaidOutWhateverItHolds()
	{
		SN_2dEngine engine = MenuEngine();
		SN_2dFont two = engine.CreateFontText(new Vector2(100, 200), 0, "12*", 50, "left", 2);
		Assert.Equal(new float[] { -128, -116 }, Letters(two));
		two.ChangeText("777");
		Assert.Equal(new float[] { -128, -116 }, Letters(two));

		// A leading space or "/n" shows no letter and leaves the 1 at the first slot's x of -128.
		Assert.Equal(new float[] { -128 }, Letters(engine.CreateFontText(new Vector2(100, 200), 0, " 1", 50, "left", 5)));
		Assert.Equal(new float[] { -128 }, Letters(engine.CreateFontText(new Vector2(100, 200), 0, "/n1", 50, "left", 5)));

		SN_2dFont blank = engine.CreateFontText(new Vector2(100, 200), 0, "1", 50, "left", 5);
		// Blanks alone leave every slot disabled. Empty text and then a rescale must not stop a
		// later text from showing.
		blank.ChangeText(" /n ");
		Assert.Empty(Letters(blank));
		blank.ChangeText("");
		blank.ScalePercent(0.9f, 0.9f);
		blank.ChangeText("1");
		Assert.Equal(new float[] { -128 }, Letters(blank));
	}

	[Fact]
	public void AButtonShowsTheClickAndUnclickFramesItIsGiven()
	{
		SN_2dEngine engine = MenuEngine();
		SN_2dSpriteButton button = engine.CreateSpriteButton(new Vector2(400, 60), 0, "PlayBut", 80, 1);
		// TileNameToIndex gives the frame index for a tile name in the button's atlas.
		int slot = button.TileNameToIndex("LevelSlot"), locked = button.TileNameToIndex("LevelLock");
		button.ClickFrame(slot);
		button.UnclickFrame(locked);
		// Each short wait lets the button's update show the frame that goes with its state.
		Play.Do("wait 0.1");
		button.buttonCollider.Click();
		Play.Do("wait 0.1");
		Assert.Equal(slot, button.currentTile);
		button.buttonCollider.Unclick();
		Play.Do("wait 0.1");
		Assert.Equal(locked, button.currentTile);
	}

	[Fact]
	public void ATileIsShownScaledOnceFromWhereItsAnimationStartsAndFlippedBothWays()
	{
		SN_2dEngine engine = MenuEngine();
		SN_2dSprite scaled = engine.CreateSprite(new Vector2(100, 100), 0, "PlayBut", 10, false);
		// Scaling by two and then setting a tile gives twice the tile's size once, (256, 128), not
		// a compounded size. The 12-wide glyph becomes 24 wide.
		scaled.ScalePercent(2, 2);
		scaled.SetTile(0);
		Assert.Equal(new Vector2(256, 128), scaled.scale2d);
		SN_2dSpriteFont glyph = engine.CreateFontSprite(new Vector2(100, 100), 0, '1', 10);
		glyph.ScalePercent(2, 2);
		glyph.SetTile('1');
		Assert.Equal(new Vector2(24, 32), glyph.scale2d);

		SN_2dSprite started = engine.CreateSprite(new Vector2(100, 100), 0, 0, 10, false);
		// The sprite's animation starts from frame 1; after two SetTile calls it stands on frame 0
		// at the tile's unscaled size of (128, 64).
		started.AnimStartFrom(1);
		started.SetTile();
		started.SetTile();
		Assert.Equal(0, started.currentTile);
		Assert.Equal(new Vector2(128, 64), started.scale2d);

		foreach (SN_2dSprite sprite in new SN_2dSprite[] { engine.CreateSprite(new Vector2(100, 100), 0, "PlayBut", 10, false), engine.CreateFontSprite(new Vector2(100, 100), 0, '1', 10) })
		{
			Mesh mesh = ((MeshFilter)sprite.GetComponent(typeof(MeshFilter))).mesh;
			Vector2[] upright = mesh.uv.ToArray();
			sprite.Flip(true, true);
			sprite.SetTile(sprite.currentTile);
			// Flipping both ways moves the uvs from index order 0,1,2,3 to 2,3,0,1.
			Assert.Equal(new[] { upright[2], upright[3], upright[0], upright[1] }, mesh.uv);
		}
	}

	[Fact]
	public void EveryPositionOverloadPlacesASpriteAlike()
	{
		SN_2dEngine engine = MenuEngine();
		SN_2dSprite sprite = engine.CreateSprite(new Vector2(100, 200), 0, "PlayBut", 10, false);
		Vector3 placed = sprite.transform.position;
		// With no arguments, Position2D applies the stored position again and must not move the
		// sprite.
		sprite.Position2D();
		Assert.Equal(placed, sprite.transform.position);

		SN_2dSpriteFont glyph = engine.CreateFontSprite(new Vector2(0, 0), 0, '1', 10);
		glyph.Position2D(100, 200);
		placed = glyph.transform.position;
		// The two-float and Vector2 overloads must place the glyph at the same spot.
		glyph.Position2D(new Vector2(100, 200));
		Assert.Equal(placed, glyph.transform.position);
	}

	[Fact]
	public void AFadeLeavesAScaleLoopItsCycles()
	{
		SN_2dEngine engine = MenuEngine();
		SN_2dSprite sprite = engine.CreateSprite(new Vector2(100, 100), 0, "PlayBut", 10, false);
		sprite.ScaleFromTo(new Vector2(10, 10), new Vector2(20, 20), 0.2f, 2, false, true);
		// The fade ends after 0.1 s. The scale tween, 0.2 s a cycle for two cycles, must keep
		// running: below 19 at 0.3 s and finished at (20, 20) by 0.8 s.
		sprite.FadeFromTo(1, 0, 0.1f, true);
		Play.Do("wait 0.3");
		Assert.True(sprite.scale2d.x < 19, "scale " + sprite.scale2d.x);
		Play.Do("wait 0.5");
		Assert.Equal(new Vector2(20, 20), sprite.scale2d);
	}

	[Fact]
	public void AStoppedMoveStartsAgainFromItsBeginning()
	{
		MenuEngine();
		SN_Tweener tweener = (SN_Tweener)new GameObject("Panel").AddComponent(typeof(SN_Tweener));
		tweener.MoveFromTo(Vector3.zero, new Vector3(300, 0, 0), 1, false, false);
		Play.Do("wait 0.5");
		tweener.StopMoveFromTo();
		Play.Do("wait 0.1");
		// Stopped halfway and started again, the move must begin from zero. After 0.5 s x lies
		// between 140 and 170, about half of 300.
		tweener.MoveFromTo(Vector3.zero, new Vector3(300, 0, 0), 1, false, false);
		Play.Do("wait 0.5");
		Assert.InRange(tweener.transform.position.x, 140, 170);
	}

	[Fact]
	public void ASpriteTurnsStaticOnAnAtlasWithoutData()
	{
		SN_2dEngine menu = MenuEngine();
		SN_2dSprite sprite = menu.CreateSprite(new Vector2(100, 100), 0, "PlayBut", 10, false);
		GameObject holder = new GameObject("Backdrops");
		// The engine is added while its object is inactive, and the object is activated only after
		// the atlas, theme and font arrays are set.
		holder.active = false;
		SN_2dEngine engine = (SN_2dEngine)holder.AddComponent(typeof(SN_2dEngine));
		engine.themeAtlas = new Mivolor_ThemeAtlas[0];
		engine.myAtlases = new[] { menu.myAtlases[0], new Material { name = "Backdrop", mainTexture = new Texture2D(64, 32) { name = "Backdrop" } } };
		engine.myFonts = new Material[0];
		holder.active = true;
		// Atlas 1 has no frame data, so the sprite stops using an atlas and takes the texture's
		// full 64x32 size.
		sprite.ChangeAtlas(1, 0);
		Assert.False(sprite.usesAtlas);
		Assert.Equal(new Vector2(64, 32), sprite.scale2d);
	}
}
