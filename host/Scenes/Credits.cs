// The credits scene: its back button and its links, clicked through the finger collider.
using UnityEngine;

public static class CreditsScene
{
	public static void Build()
	{
		// Client makes a client only where no earlier scene kept one, so a scene started on its
		// own still has one; what it returns is not needed here.
		BootScene.Client();
		Make.Camera();
		// The finger is a trigger sphere parked at (1000, 1000, 1000), far outside every button
		// below, which all lie within 215 units of the origin.
		SphereCollider finger = Make.Object<SphereCollider>("FingerCollider");
		finger.isTrigger = true;
		finger.transform.position = new Vector3(1000, 1000, 1000);
		Make.Object<Mivolor_Credits>("Mivolor_Credits").fingerCollider = finger.transform;

		Material atlas = Make.Material("GFX/MenuAtlas");
		Button("Back", 1, new Vector3(-215, 135, 0), atlas);
		Button("Store", 3, new Vector3(-60, -120, 0), atlas);
		Button("Facebook", 8, new Vector3(0, -120, 0), atlas);
		Button("Twitter", 9, new Vector3(60, -120, 0), atlas);
	}

	static void Button(string name, int id, Vector3 position, Material atlas)
	{
		// Each button is an unparented 40 x 40 collider on layer 30, with its sprite made as the
		// collider's child at the same position.
		BoxCollider box = Make.Collider(name, null, position, new Vector3(40, 40, 10), 30);
		Mivolor_creditsButton button = box.gameObject.AddComponent<Mivolor_creditsButton>();
		button.buttonId = id;
		button.myCollider = box;
		button.clickAnimation = true;
		button.mySprite = Make.Sprite(name, box.transform, position, 40, 40, atlas);
	}
}
