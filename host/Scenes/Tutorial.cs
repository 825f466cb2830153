// The tutorial scene: three story boards under the camera and, in the second, world 1 level 1's
// board built by the game's own builder, twins and score with their tutorial flags set. The story
// boards are saved hidden; Mivolor_GameGodTutorial shows them in turn and plays their clips, whose
// lengths match its waits (clip length / speed) and whose first event plays a sound. The board sits
// on the left (the builder leaves room on the right, where story 2's thumb shows the moves).
using UnityEngine;

public static class TutorialScene
{
	public static void Build()
	{
		BootScene.Client();
		Transform hud = Make.Camera().transform;
		Material[] atlases = GameScene.Engine();
		Make.Object<Mivolor_Score>("Mivolor_Score").tutorial = true;
		Make.Object<Mivolor_FXManager>("Mivolor_FXManager");
		Mivolor_TwinController twins = GameScene.Twins();
		twins.tutorial = true;
		Mivolor_LevelBuilder builder = GameScene.Board(twins, hud);
		builder.tutorial = true;

		Mivolor_GameGodTutorial god = Make.Object<Mivolor_GameGodTutorial>("Mivolor_GameGodTutorial");
		god.levelBuilder = builder;
		god.fingerCollider = GameScene.Finger();

		god.scene1 = Story(1, hud, atlases[2], ("tutorialscene1", 5));
		god.TAP1_1 = Art("Tap", god.scene1.transform, new Vector3(0, -120, -2), atlases[2]);
		god.TAP2_1 = Art("TapPad", god.scene1.transform, new Vector3(0, -120, -2), atlases[2]);

		god.scene2 = Story(2, hud, atlases[2], ("tutorialscene2", 15), ("tutorialscene2up", 1), ("tutorialscene2Right", 1), ("tutorialscene2Down", 1), ("tutorialscene2Left", 1));
		god.Thumb1 = Art("Thumb", god.scene2.transform, new Vector3(124, -20, -2), atlases[2]);
		god.Thumb2 = Art("ThumbPad", god.scene2.transform, new Vector3(124, -20, -2), atlases[2]);
		god.twins = Art("Twins", god.scene2.transform, new Vector3(124, 80, -2), atlases[2]);

		god.scene3 = Story(3, hud, atlases[2], ("tutorialscene3", 28));
		god.TAP1_2 = Art("Tap", god.scene3.transform, new Vector3(0, -120, -2), atlases[2]);
		god.TAP2_2 = Art("TapPad", god.scene3.transform, new Vector3(0, -120, -2), atlases[2]);

		// saved hidden in the scene
		god.scene1.SetActiveRecursively(false);
		god.scene2.SetActiveRecursively(false);
		god.scene3.SetActiveRecursively(false);
	}

	// a story board: its clips (the first is the one Play() plays), a sound at its start, its picture (story 2's is beside the board)
	static GameObject Story(int story, Transform hud, Material atlas, params (string name, float length)[] clips)
	{
		GameObject go = Make.Object("Story" + story, hud);
		go.transform.position = hud.position + new Vector3(0, 0, 90);
		Make.Clip(go, clips[0].name, clips[0].length, (0f, "PlaySound"));
		for (int i = 1; i < clips.Length; i++) Make.Clip(go, clips[i].name, clips[i].length);
		go.AddComponent<Mivolor_PlaySound>().soundToPlay = story + 4;
		Make.Sprite(go.name, go.transform, go.transform.position + (story == 2 ? new Vector3(124, 30, -1) : new Vector3(0, 0, -1)), story == 2 ? 150 : 400, story == 2 ? 100 : 240, atlas);
		return go;
	}

	static MeshRenderer Art(string name, Transform parent, Vector3 position, Material atlas)
	{
		return (MeshRenderer)Make.Sprite(name, parent, parent.position + position, 60, 30, atlas).renderer;
	}
}
