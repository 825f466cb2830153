using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The sprite library as the main menu's engine holds it: the menu atlas and font 0 (12 wide, advance 12).
public class SpriteLibraryTests
{
	static SN_2dEngine MenuEngine()
	{
		Play.Start();
		Play.Do("wait 20");
		return SN_2dEngine.instance;
	}

	static float[] Letters(SN_2dFont text)
	{
		return text.myChars.Where(c => c.renderer.enabled).Select(c => c.transform.position.x).ToArray();
	}

	[Fact]
	public void TextIsLaidOutFromTheFontsAdvancesAlignedAndChanged()
	{
		SN_2dEngine engine = MenuEngine();
		SN_2dFont left = engine.CreateFontText(new Vector2(100, 200), 0, "12*", 50, "left", 5);
		SN_2dFont right = engine.CreateFontText(new Vector2(100, 200), 0, "12*", 50, "right", 5);
		SN_2dFont centre = engine.CreateFontText(new Vector2(100, 200), 0, "12*", 50, "center", 5);

		Assert.Equal(new float[] { -128, -116, -104 }, Letters(left));
		Assert.Equal(new float[] { -164, -152, -140 }, Letters(right));
		Assert.Equal(new float[] { -152, -140, -128 }, Letters(centre));
		Assert.Equal(new[] { '1', '2', '*' }, left.myChars.Take(3).Select(c => (char)c.currentTile));
		Assert.Equal(40, left.myChars[0].transform.position.y);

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
		Assert.True(Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(400 + 60, 60 + 30, 0)), out hit, 1000, 1 << 30));
		Assert.False(Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(400 + 70, 60, 0)), out hit, 1000, 1 << 30));
		Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(400, 60, 0)), out hit, 1000, 1 << 30);
		SN_2dSpriteButtonCollider touched = (SN_2dSpriteButtonCollider)hit.collider.GetComponent(typeof(SN_2dSpriteButtonCollider));
		Assert.Same(button, touched.theSprite);

		touched.Click();
		Assert.True(button.IsClicked());
		touched.Unclick();
		Assert.False(button.IsClicked());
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
		for (int i = 0; i < 200 && (swings.Count == 0 || cam.position != start); i++)
		{
			Play.Do("wait 0.0334");
			swings.Add(cam.position.x - start.x);
		}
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
		Play.Do("wait 0.1");

		GameObject combined = GameObject.Find("Combined");
		Mesh mesh = ((MeshFilter)combined.GetComponent(typeof(MeshFilter))).mesh;
		Assert.Equal(8, mesh.vertices.Length);
		Assert.Equal(new[] { 0, 1, 2, 0, 2, 3, 4, 5, 6, 4, 6, 7 }, mesh.triangles);
		Assert.Equal(new[] { -76f, -204f, -204f, -76f }, mesh.vertices.Take(4).Select(v => v.x));
		Assert.Equal(new[] { 28f, 92f }, mesh.vertices.Skip(4).Select(v => Mathf.Round(v.x)).Distinct().OrderBy(x => x));
		Assert.False(a.gameObject.active);
		Assert.False(b.gameObject.active);
	}

	[Fact]
	public void TheAtlasPlayerStepsThroughTheFramesASecondApart()
	{
		Play.Start("SN_2dAtlasPlayer");
		Play.Do("wait 1.2", "right");
		Assert.Contains("frame 1", Play.Do("look"));
		Play.Do("right", "left");
		Assert.Contains("frame 1", Play.Do("look"));
		Play.Do("wait 1.1", "left");
		Assert.Contains("frame 0", Play.Do("look"));
	}

	[Fact]
	public void TheRetinaStartPutsTheRetinaTexturesOnTheGameMaterials()
	{
		Play.Start("SN_SwitchToRetina");
		SN_SwitchToRetina retina = (SN_SwitchToRetina)Object.FindObjectsOfType(typeof(SN_SwitchToRetina))[0];
		Assert.Same(Resources.Load("GFX/Retina/GameAtlas", typeof(Texture2D)), retina.gameMaterials[0].mainTexture);
		Assert.Equal("GameAtlas", retina.gameMaterials[0].name);
		Play.Do("wait 1");
		Assert.Contains("scene Mivolor_Begin_retina", Play.printed);
		Assert.True(Mivolor_Client.instance.retina);
	}
}
