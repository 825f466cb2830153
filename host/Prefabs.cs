// The prefabs the sprite library and the board load by name: a sprite, a sprite button with its
// collider child on layer 30, and the plain colliders.
using UnityEngine;

static class Prefabs
{
	public static void Register()
	{
		EngineHost.RegisterPrefab("SN_Sprite", () => Sprite("SN_Sprite", typeof(SN_2dSprite)));
		EngineHost.RegisterPrefab("SN_SpriteButton", SpriteButton);
		EngineHost.RegisterPrefab("BoxCollider", () => Make.Object<BoxCollider>("BoxCollider").gameObject);
		EngineHost.RegisterPrefab("SphereCollider", () => Make.Object<SphereCollider>("SphereCollider").gameObject);
	}

	// a one-unit quad in the x-z plane, turned to face the camera as the library turns its sprites
	static GameObject Sprite(string name, System.Type script)
	{
		GameObject go = Make.Object(name);
		go.transform.localEulerAngles = new Vector3(90, 90, 270);
		go.AddComponent<MeshFilter>().sharedMesh = Quad();
		go.AddComponent<MeshRenderer>();
		go.AddComponent(script);
		return go;
	}

	public static Mesh Quad()
	{
		return new Mesh
		{
			vertices = new[] { new Vector3(-0.5f, 0, -0.5f), new Vector3(0.5f, 0, -0.5f), new Vector3(0.5f, 0, 0.5f), new Vector3(-0.5f, 0, 0.5f) },
			uv = new Vector2[4],
			triangles = new[] { 0, 1, 2, 0, 2, 3 },
		};
	}

	static GameObject SpriteButton()
	{
		GameObject go = Sprite("SN_SpriteButton", typeof(SN_2dSpriteButton));
		SN_2dSpriteButton button = go.GetComponent<SN_2dSpriteButton>();
		GameObject child = Make.Object("ButtonCollider", go.transform, 30);
		child.AddComponent<BoxCollider>();
		button.buttonCollider = child.AddComponent<SN_2dSpriteButtonCollider>();
		button.buttonCollider.theSprite = button;
		return go;
	}
}
