// The sprite library's tool scenes: the atlas player, which steps through the game atlas's frames
// with the arrow keys, and the start scene that puts the retina textures on the game materials.
using UnityEngine;

public static class ToolScenes
{
	static readonly string[] gameTextures = { "GameAtlas", "HUD", "Pickables", "Ghost", "Font0" };

	public static void AtlasPlayer()
	{
		Make.Camera().gameObject.AddComponent<SN_2dCamera>();
		SN_2dEngine engine = Make.Object<SN_2dEngine>("SN_2dEngine");
		engine.themeAtlas = new Mivolor_ThemeAtlas[0];
		engine.myAtlases = new[] { Make.Material("GameAtlas") };
		engine.myFonts = new Material[0];
		Make.Object<SN_2dAtlasPlayer>("SN_2dAtlasPlayer");
	}

	public static void SwitchToRetina()
	{
		SN_SwitchToRetina retina = Make.Object<SN_SwitchToRetina>("SN_SwitchToRetina");
		retina.gameMaterials = System.Array.ConvertAll(gameTextures, t => Make.Material(t));
		retina.retinaTextures = System.Array.ConvertAll(gameTextures, t => Make.Material("GFX/Retina/" + t));
	}
}
