// Stand-in for Unity's legacy Animation component and its clips with events, and for colliders,
// rays and triggers (UnityEngine). Clips keep time, call their events and may carry one linear move of
// their object's local position and scale, standing in for Unity's curves.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode = WrapMode.Default;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent e) { events.Add(e); }

		// the host's stand-in for the clip's curves: from the clip's start to its end, linear
		internal Vector3[] position, scale;
		public void Move(Vector3 from, Vector3 to) { position = new[] { from, to }; }
		public void Scale(Vector3 from, Vector3 to) { scale = new[] { from, to }; }

		internal void Sample(Transform t, float time)
		{
			float k = length > 0 ? Mathf.Clamp01(time / length) : 1;
			if (position != null) t.localPosition = position[0] + (position[1] - position[0]) * k;
			if (scale != null) t.localScale = scale[0] + (scale[1] - scale[0]) * k;
		}
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1;
		public WrapMode wrapMode;
		internal bool playing;
		internal Animation owner;
		internal float at;
		// a time a script sets is shown at once, as Unity samples the curves
		public float time { get { return at; } set { at = value; clip.Sample(owner.transform, value); } }
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		readonly List<AnimationState> queue = new List<AnimationState>();
		public AnimationClip clip;
		public WrapMode wrapMode = WrapMode.Once;

		public void AddClip(AnimationClip newClip, string newName)
		{
			newClip.name = newName;
			states[newName] = new AnimationState { owner = this, name = newName, clip = newClip, wrapMode = newClip.wrapMode == WrapMode.Default ? wrapMode : newClip.wrapMode };
			if (clip == null) clip = newClip;
		}

		public AnimationState this[string stateName]
		{
			get
			{
				// An unknown name adds an empty clip under it here; Unity's indexer gives null.
				if (!states.ContainsKey(stateName)) AddClip(new AnimationClip(), stateName);
				return states[stateName];
			}
		}

		public bool isPlaying { get { return states.Values.Any(s => s.playing); } }
		public bool IsPlaying(string stateName) { AnimationState s; return states.TryGetValue(stateName, out s) && s.playing; }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string stateName)
		{
			AnimationState s = this[stateName];
			foreach (AnimationState other in states.Values) if (other != s) other.playing = false;
			if (!s.playing) Begin(s);
			return true;
		}
		/// <summary>
		/// Switches at once with no blending, unlike Unity, which fades over time.
		/// </summary>
		public void CrossFade(string stateName) { Play(stateName); }

		public AnimationState PlayQueued(string stateName) { return PlayQueued(stateName, QueueMode.CompleteOthers); }
		/// <summary>
		/// The mode is ignored: a state waits behind a playing one even with QueueMode.PlayNow,
		/// which in Unity starts it at once.
		/// </summary>
		public AnimationState PlayQueued(string stateName, QueueMode mode)
		{
			AnimationState s = this[stateName];
			if (!isPlaying) Play(stateName);
			else queue.Add(s);
			return s;
		}

		public void Stop() { foreach (AnimationState s in states.Values) Halt(s); queue.Clear(); }
		public void Stop(string stateName) { AnimationState s; if (states.TryGetValue(stateName, out s)) Halt(s); }
		static void Halt(AnimationState s) { s.playing = false; s.at = 0; }

		void Begin(AnimationState s)
		{
			s.playing = true;
			if (s.at == 0 && s.speed >= 0) Fire(s, -1, 0);
		}

		// called once a frame by the player loop
		internal void Advance(float dt)
		{
			foreach (AnimationState s in states.Values.Where(x => x.playing).ToList())
			{
				if (!s.playing) continue;
				float from = s.at, to = from + dt * s.speed, end = s.length;
				WrapMode mode = s.wrapMode == WrapMode.Default ? WrapMode.Once : s.wrapMode;
				if (mode == WrapMode.Loop && end > 0 && (to > end || to < 0))
				{
					Fire(s, from, s.speed >= 0 ? end : 0);
					s.time = s.speed >= 0 ? to - end : to + end;
					Fire(s, s.speed >= 0 ? -1 : end + 1, s.at);
					continue;
				}
				bool over = s.speed >= 0 ? to >= end : to <= 0;
				s.time = over ? (s.speed >= 0 ? end : 0) : to;
				Fire(s, from, s.at);
				if (!over || mode == WrapMode.ClampForever || !s.playing) continue;
				s.playing = false;
				s.at = 0;
				if (queue.Count > 0) { AnimationState next = queue[0]; queue.RemoveAt(0); Play(next.name); }
			}
		}

		// the events passed from one time to the next call their method on the object's behaviours
		void Fire(AnimationState s, float from, float to)
		{
			foreach (AnimationEvent e in s.clip.events.ToList())
				if (from < to ? e.time > from && e.time <= to : e.time < from && e.time >= to)
					EngineHost.SendToAll(gameObject, e.functionName);
		}

		internal override void CopyFrom(Component source)
		{
			Animation a = (Animation)source;
			enabled = a.enabled; wrapMode = a.wrapMode; clip = a.clip;
			foreach (AnimationState s in a.states.Values)
				states[s.name] = new AnimationState { owner = this, name = s.name, clip = s.clip, speed = s.speed, wrapMode = s.wrapMode };
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;

		// the world box it fills: its least and its greatest corner
		internal virtual Vector3[] Bounds { get { return new[] { transform.position, transform.position }; } }

		// two world boxes, each given as its least and greatest corner
		internal static bool Overlap(Vector3[] one, Vector3[] other)
		{
			Vector3 a = one[0], b = one[1], c = other[0], d = other[1];
			return a.x <= d.x && c.x <= b.x && a.y <= d.y && c.y <= b.y && a.z <= d.z && c.z <= b.z;
		}

		internal override void CopyFrom(Component source)
		{
			Collider c = (Collider)source;
			enabled = c.enabled; isTrigger = c.isTrigger; center = c.center;
		}
	}

	// tested as the world box around its turned corners
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		IEnumerable<Vector3> Corners
		{
			get
			{
				for (int i = 0; i < 8; i++)
					yield return transform.TransformPoint(center + Vector3.Scale(size, new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2) - 0.5f)));
			}
		}
		internal override Vector3[] Bounds
		{
			get
			{
				List<Vector3> c = Corners.ToList();
				return new[] { new Vector3(c.Min(p => p.x), c.Min(p => p.y), c.Min(p => p.z)), new Vector3(c.Max(p => p.x), c.Max(p => p.y), c.Max(p => p.z)) };
			}
		}
		internal override void CopyFrom(Component source) { base.CopyFrom(source); size = ((BoxCollider)source).size; }
	}

	// tested as the box around the sphere
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		float Reach { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		Vector3 Middle { get { return transform.TransformPoint(center); } }
		/// <summary>
		/// The ray meets this box, so it can hit near the box's corners where Unity's sphere would
		/// be missed.
		/// </summary>
		internal override Vector3[] Bounds { get { return new[] { Middle - Vector3.one * Reach, Middle + Vector3.one * Reach }; } }
		internal override void CopyFrom(Component source) { base.CopyFrom(source); radius = ((SphereCollider)source).radius; }
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hit, distance, layerMask);
		}

		// nearest hit first; a collider that holds the origin is not hit
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (GameObject g in EngineHost.objects.ToList())
			{
				if (!g.active || g.destroyed || (layerMask & 1 << g.layer) == 0) continue;
				foreach (Collider c in g.components.OfType<Collider>())
				{
					if (!c.enabled || c.destroyed) continue;
					float t;
					Vector3[] box = c.Bounds;
					if (!Enter(ray, box[0], box[1], out t) || t > distance || t >= best) continue;
					best = t;
					hit = new RaycastHit { collider = c };
				}
			}
			return hit.collider != null;
		}

		static bool Enter(Ray r, Vector3 min, Vector3 max, out float t)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			t = 0;
			float[] o = { r.origin.x, r.origin.y, r.origin.z }, d = { r.direction.x, r.direction.y, r.direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
				float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
			}
			if (near > far || near <= 0) return false;
			t = near;
			return true;
		}
	}
}
