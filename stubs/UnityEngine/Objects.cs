// Stand-in for Unity's object model (UnityEngine): objects, game objects, components, behaviours,
// coroutines and transforms, as the game and the host call them. The frame loop is in EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		readonly int id = ++lastId;
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public int GetInstanceID() { return id; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !(o == null); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && this == null; }
		public override int GetHashCode() { return id; }
		/// <summary>
		/// Returns only the name; Unity's Object.ToString also appends the type in parentheses, as
		/// in "Box (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name; }

		public static void Destroy(Object o) { if (!ReferenceEquals(o, null)) EngineHost.destroyQueue.Add(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			go.transform.root.gameObject.kept = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original); }

		public static Object[] FindObjectsOfType(Type type)
		{
			IEnumerable<Object> found = type == typeof(GameObject)
				? EngineHost.objects.Where(g => g.active && !g.destroyed).Cast<Object>()
				: EngineHost.objects.Where(g => g.active && !g.destroyed).SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed).Cast<Object>();
			return TypedArray(type, found.ToList());
		}

		internal static Object[] TypedArray(Type type, IList<Object> items)
		{
			Array array = Array.CreateInstance(type, items.Count);
			for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
			return (Object[])array;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept, isAsset, activeSelf = true;
		public int layer;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			isAsset = EngineHost.buildingAsset;
			transform = (Transform)AddComponent(typeof(Transform));
			if (!isAsset) EngineHost.objects.Add(this);
		}

		public bool active
		{
			get { return activeSelf; }
			set
			{
				if (activeSelf == value) return;
				activeSelf = value;
				foreach (Component c in components.ToArray())
					if (value) EngineHost.AwakeLater(c);
					else if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(need.type) == null) AddComponent(need.type);
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			EngineHost.AwakeLater(c);
			return c;
		}
		public Component AddComponent(string className) { return AddComponent(EngineHost.FindType(className)); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public Component GetComponent(string className) { return components.FirstOrDefault(c => c.GetType().Name == className && !c.destroyed); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component[] GetComponentsInChildren(Type type)
		{
			List<Object> found = new List<Object>();
			Collect(transform, type, found);
			return (Component[])TypedArray(type, found);
		}
		static void Collect(Transform t, Type type, List<Object> found)
		{
			if (!t.gameObject.active) return;
			found.AddRange(t.gameObject.components.Where(c => type.IsInstanceOfType(c) && !c.destroyed));
			foreach (Transform child in t.children) Collect(child, type, found);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public static GameObject Find(string name)
		{
			return EngineHost.objects.FirstOrDefault(g => g.name == name && g.active && !g.destroyed);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public bool active { get { return gameObject.active; } set { gameObject.active = value; } }
		public Animation animation { get { return gameObject.animation; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string className) { return gameObject.GetComponent(className); }
		public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type); }

		// the stand-in's own state that Instantiate copies; game scripts' public fields are copied by the cloner
		internal virtual void CopyFrom(Component source) { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal override void CopyFrom(Component source) { enabled = ((Behaviour)source).enabled; }
	}

	public class Coroutine
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal bool done;
		internal object waitingFor;
		internal int frame;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<Coroutine> routines = new List<Coroutine>();
		public bool useGUILayout = true;
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this };
			c.stack.Push(routine);
			routines.Add(c);
			EngineHost.Step(c);
			return c;
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public void StopAllCoroutines() { foreach (Coroutine c in routines) c.done = true; routines.Clear(); }
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position, scale = lossyScale;
				Quaternion turn = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
				localScale = parentTransform == null ? scale : Divide(scale, parentTransform.lossyScale, localScale);
				rotation = turn;
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public void DetachChildren() { foreach (Transform child in children.ToArray()) child.parent = null; }

		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
		}

		/// <summary>
		/// Unity's InverseTransformPoint takes only the point; here keep supplies the result for
		/// any axis whose scale is zero.
		/// </summary>
		public Vector3 InverseTransformPoint(Vector3 p, Vector3 keep)
		{
			Vector3 inParent = parentTransform == null ? p : parentTransform.InverseTransformPoint(p, Vector3.zero);
			return Divide(localRotation.Inverse() * (inParent - localPosition), localScale, keep);
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value, localPosition); }
		}

		static Vector3 Divide(Vector3 v, Vector3 by, Vector3 old)
		{
			return new Vector3(by.x != 0 ? v.x / by.x : old.x, by.y != 0 ? v.y / by.y : old.y, by.z != 0 ? v.z / by.z : old.z);
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : parentTransform.rotation.Inverse() * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Matrix4x4 localToWorldMatrix { get { return new Matrix4x4 { translation = position, rotation = rotation, scale = lossyScale }; } }

		internal override void CopyFrom(Component source)
		{
			Transform t = (Transform)source;
			localPosition = t.localPosition; localScale = t.localScale; localRotation = t.localRotation;
		}
	}

	// Instantiate: an independent copy of a game object tree (or of the tree around a component)
	static class Cloner
	{
		public static Object Clone(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<(Component from, Component to)> made = new List<(Component, Component)>();
			GameObject copy = CopyTree(source.transform, null, map, made);
			copy.name = source.name + "(Clone)";
			foreach (var c in made) CopyFields(c.from, c.to, map);
			foreach (var c in made) EngineHost.AwakeLater(c.to);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyTree(Transform t, Transform parent, Dictionary<Object, Object> map, List<(Component from, Component to)> made)
		{
			bool was = EngineHost.buildingAsset;
			EngineHost.buildingAsset = false;
			GameObject go = new GameObject(t.gameObject.name) { layer = t.gameObject.layer };
			EngineHost.buildingAsset = was;
			go.activeSelf = t.gameObject.activeSelf;
			map[t.gameObject] = go;
			map[t] = go.transform;
			go.transform.CopyFrom(t);
			if (parent != null) { go.transform.parentTransform = parent; parent.children.Add(go.transform); }
			foreach (Component c in t.gameObject.components.Where(c => !(c is Transform)))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = go;
				go.components.Add(n);
				map[c] = n;
				made.Add((c, n));
			}
			foreach (Transform child in t.children) CopyTree(child, go.transform, map, made);
			return go;
		}

		static void CopyFields(Object from, Component to, Dictionary<Object, Object> map)
		{
			to.CopyFrom((Component)from);
			// Copies only public fields that are neither readonly nor NonSerialized, whereas
			// Unity's Instantiate also copies private fields marked SerializeField.
			for (Type type = from.GetType(); type != null && type.Assembly != typeof(Object).Assembly; type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && !f.IsInitOnly) f.SetValue(to, Remap(f.GetValue(from), map));
		}

		/// <summary>
		/// Only Object references and arrays are remapped or copied. A List or other serializable
		/// class instance stays shared between original and clone, where Unity gives the clone its
		/// own copy.
		/// </summary>
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Array array = value as Array;
			if (array == null) return value;
			Array copy = (Array)array.Clone();
			for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
			return copy;
		}
	}
}
