// The host's small builders for what Unity's editor would hold in scenes and prefabs.
using UnityEngine;

static class Make
{
	public static GameObject Object(string name, Transform parent = null, int layer = 0)
	{
		GameObject go = new GameObject(name) { layer = layer };
		if (parent != null)
		{
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
		}
		return go;
	}

	public static T Object<T>(string name, Transform parent = null, int layer = 0) where T : Component
	{
		return Object(name, parent, layer).AddComponent<T>();
	}

	// the orthographic camera that shows the 480 x 320 board of the sprite library
	public static Camera Camera()
	{
		Camera cam = Object<Camera>("Main Camera");
		cam.transform.position = new Vector3(0, 0, -100);
		cam.orthographicSize = 160;
		return cam;
	}

	// the materials are assets shared by every scene, as in Unity's project
	public static readonly System.Collections.Generic.Dictionary<string, Material> materials = new System.Collections.Generic.Dictionary<string, Material>();

	// a material with a placeholder texture: the one under Resources where there is one, else a blank one of that name
	public static Material Material(string texture, int width = 1024, int height = 1024)
	{
		Material m;
		if (materials.TryGetValue(texture, out m)) return m;
		Texture2D t = Resources.Load(texture, typeof(Texture2D)) as Texture2D ?? new Texture2D(width, height);
		t.name = texture.Substring(texture.LastIndexOf('/') + 1);
		return materials[texture] = new Material { name = t.name, mainTexture = t };
	}

	public static AnimationState Clip(GameObject go, string name, float length, params (float time, string method)[] events)
	{
		Animation a = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		AnimationClip clip = new AnimationClip { length = length };
		foreach (var e in events) clip.AddEvent(new AnimationEvent { time = e.time, functionName = e.method });
		a.AddClip(clip, name);
		return a[name];
	}

	public static AudioClip[] Sounds(int count)
	{
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++) clips[i] = new AudioClip { name = "sound" + i, length = 0.5f };
		return clips;
	}

	// a sprite of the library standing in a scene (the SN_Sprite prefab), width x height on the screen
	public static SN_2dSprite Sprite(string name, Transform parent, Vector3 position, float width, float height, Material material)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("SN_Sprite", typeof(GameObject)));
		go.name = name;
		go.transform.parent = parent;
		go.transform.position = position;
		go.transform.localScale = new Vector3(width, 1, height);
		go.renderer.sharedMaterial = material;
		return go.GetComponent<SN_2dSprite>();
	}

	// a flat box collider of the given size, on a child of its own, as the scenes' buttons have them
	public static BoxCollider Collider(string name, Transform parent, Vector3 position, Vector3 size, int layer)
	{
		BoxCollider box = Object<BoxCollider>(name, parent, layer);
		box.transform.position = position;
		box.size = size;
		return box;
	}
}
