// Stand-in for Unity's components and assets (UnityEngine): renderers, materials, meshes, sound,
// text, particles, the orthographic camera, Resources and PlayerPrefs. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;
		bool instanced;
		public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }
		// as in Unity, the first read of material gives this renderer its own copy
		public Material material
		{
			get { if (!instanced && shared != null) { shared = new Material(shared); instanced = true; } return shared; }
			set { shared = value; instanced = true; }
		}
		internal override void CopyFrom(Component source)
		{
			Renderer r = (Renderer)source;
			enabled = r.enabled; shared = r.shared; instanced = false;
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class Shader : Object
	{
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = new Color(1, 1, 1, 1);
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		public Material() { }
		public Material(Material source)
		{
			name = source.name; mainTexture = source.mainTexture; color = source.color;
			mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale;
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		// the parts' vertices in world space, their uvs and triangles after one another
		public void CombineMeshes(CombineInstance[] parts)
		{
			List<Vector3> v = new List<Vector3>();
			List<Vector2> u = new List<Vector2>();
			List<int> t = new List<int>();
			foreach (CombineInstance part in parts)
			{
				if (part.mesh == null) continue;
				int start = v.Count;
				v.AddRange(part.mesh.vertices.Select(p => part.transform.MultiplyPoint(p)));
				u.AddRange(part.mesh.uv);
				t.AddRange(part.mesh.triangles.Select(i => i + start));
			}
			vertices = v.ToArray(); uv = u.ToArray(); triangles = t.ToArray();
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		bool instanced;
		public Mesh mesh
		{
			get
			{
				if (!instanced && sharedMesh != null) { sharedMesh = new Mesh { name = sharedMesh.name, vertices = (Vector3[])sharedMesh.vertices.Clone(), uv = (Vector2[])sharedMesh.uv.Clone(), triangles = (int[])sharedMesh.triangles.Clone() }; instanced = true; }
				return sharedMesh;
			}
			set { sharedMesh = value; instanced = true; }
		}
		internal override void CopyFrom(Component source) { sharedMesh = ((MeshFilter)source).sharedMesh; }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class AssetBundle : Object { }

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;
		float endsAt = -1;
		public bool isPlaying { get { return endsAt >= 0 && (loop || Time.time < endsAt); } }
		public void Play()
		{
			if (clip == null) return;
			endsAt = Time.time + clip.length / Math.Max(Math.Abs(pitch), 0.01f);
			if (volume > 0) EngineHost.Log("sound " + clip.name);
		}
		public void Stop() { endsAt = -1; }
		internal override void CopyFrom(Component source)
		{
			AudioSource a = (AudioSource)source;
			enabled = a.enabled; clip = a.clip; volume = a.volume; pitch = a.pitch; loop = a.loop;
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
		internal override void CopyFrom(Component source) { text = ((TextMesh)source).text; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
		// particles are only drawn: nothing to keep
		public void Emit() { }
		internal override void CopyFrom(Component source) { emit = ((ParticleEmitter)source).emit; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 160;

		/// <summary>
		/// Takes the first enabled camera; Unity takes one tagged MainCamera.
		/// </summary>
		public static Camera main { get { return (Camera)FindObjectsOfType(typeof(Camera)).FirstOrDefault(c => ((Camera)c).enabled); } }

		float UnitsPerPixel { get { return orthographicSize * 2 / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
		}
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), new Vector3(0, 0, 1)); }

		internal override void CopyFrom(Component source)
		{
			Camera c = (Camera)source;
			enabled = c.enabled; orthographicSize = c.orthographicSize;
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// a prefab the host registered, a TextAsset from .txt or .xml, a blank Texture2D from .png
		public static Object Load(string path, Type type)
		{
			Func<GameObject> prefab;
			if (type.IsAssignableFrom(typeof(GameObject)) && EngineHost.prefabs.TryGetValue(path, out prefab))
				return Cached(path, () => EngineHost.BuildPrefab(prefab));
			string file = Path.Combine(folder, path);
			foreach (string ending in new[] { ".txt", ".xml" })
				if (type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file + ending))
					return Cached(path + ending, () => new TextAsset { text = File.ReadAllText(file + ending) });
			if (type.IsAssignableFrom(typeof(Texture2D)) && File.Exists(file + ".png"))
				return Cached(path + ".png", () =>
				{
					byte[] head = new byte[24];
					using (FileStream s = File.OpenRead(file + ".png")) s.Read(head, 0, 24);
					return new Texture2D(BigEndian(head, 16), BigEndian(head, 20));
				});
			return null;
		}

		static Object Cached(string key, Func<Object> load)
		{
			Object found;
			if (!cache.TryGetValue(key, out found) || found == null)
			{
				cache[key] = found = load();
				if (found.name == "") found.name = Path.GetFileNameWithoutExtension(Path.GetFileName(key));
			}
			return found;
		}
		static int BigEndian(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }

		/// <summary>
		/// Does nothing here; Unity frees assets nothing refers to.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	// kept in a text file, one "key<TAB>value" a line, written at each change
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string file;

		public static string path
		{
			get { return file; }
			set { file = value; values = null; }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (file != null && File.Exists(file))
						foreach (string line in File.ReadAllLines(file))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return values;
			}
		}

		static void Save()
		{
			if (file == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			File.WriteAllLines(file, Values.Select(p => p.Key + "\t" + p.Value));
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v; int i; return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); Save(); }
	}
}
