// Stand-ins for Unity 4's built-in components: Camera, Renderer, Material, Collider, BoxCollider,
// AudioSource, AudioClip, Animation, GUITexture, and the asset bundle types. Rendering, sound and
// animation are blank placeholders: they keep their state and draw or sound nothing; a clip moves its
// object only by the move the scene gives it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject root in Host.roots.ToArray())
				{
					Camera c = Find(root.transform);
					if (c != null) return c;
				}
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		static Camera Find(Transform t)
		{
			if (!t.gameObject.activeInHierarchy) return null;
			Camera c = t.GetComponent<Camera>();
			if (c != null && c.enabled && t.gameObject.tag == "MainCamera") return c;
			foreach (Transform child in t.children)
			{
				c = Find(child);
				if (c != null) return c;
			}
			return null;
		}

		/// <summary>An orthographic view along z, orthographicSize high, centred on the screen.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			float unit = Screen.height / (2 * orthographicSize);
			return new Vector3(Screen.width / 2f + d.x * unit, Screen.height / 2f + d.y * unit, d.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = Screen.height / (2 * orthographicSize);
			return transform.position + new Vector3((p.x - Screen.width / 2f) / unit, (p.y - Screen.height / 2f) / unit, p.z);
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		private Dictionary<string, object> properties = new Dictionary<string, object>();

		public void SetVector(string propertyName, Vector4 vector) { properties[propertyName] = vector; }
		public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }

		internal Material Copy() { return new Material { name = name, color = color, properties = new Dictionary<string, object>(properties) }; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		private Material shared = new Material();
		[NonSerialized] private bool ownMaterial;

		/// <summary>As in Unity, the first use gives this renderer a material of its own.</summary>
		public Material material
		{
			get
			{
				if (!ownMaterial)
				{
					shared = shared.Copy();
					ownMaterial = true;
				}
				return shared;
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;

		internal virtual bool Overlaps(Collider other) { return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(transform.lossyScale, size) * 0.5f;
			Quaternion r = transform.rotation;
			Vector3 ax = r * new Vector3(s.x, 0, 0), ay = r * new Vector3(0, s.y, 0), az = r * new Vector3(0, 0, s.z);
			var e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
			min = c - e;
			max = c + e;
		}

		internal override bool Overlaps(Collider other)
		{
			if (!(other is BoxCollider box)) return false;
			Bounds(out Vector3 aMin, out Vector3 aMax);
			box.Bounds(out Vector3 bMin, out Vector3 bMax);
			return aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y && aMin.z < bMax.z && bMin.z < aMax.z;
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public float pitch = 1;
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AnimationState
	{
		public float speed = 1;
		public int layer;
		/// <summary>Seconds the clip lasts; 0 plays it until another replaces it.</summary>
		public float length;
		/// <summary>How far the clip moves its object over its length (the motion its curves give).</summary>
		public Vector3 move = Vector3.zero;
		internal float time;

		public void AddMixingTransform(Transform mix, bool recursive) { }

		internal AnimationState Copy() { return new AnimationState { speed = speed, layer = layer, length = length, move = move }; }
	}

	/// <summary>Keeps which clips play and which wait in the queue; moves its object only by a clip's move.</summary>
	public class Animation : Behaviour
	{
		[NonSerialized] private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		[NonSerialized] private List<string> playing = new List<string>();
		[NonSerialized] private List<string> queued = new List<string>();

		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState();
				return s;
			}
		}

		public bool isPlaying { get { return playing.Count > 0; } }

		public bool IsPlaying(string name) { return playing.Contains(name); }

		public bool Play(string name)
		{
			playing.Clear();
			Blend(name);
			return true;
		}

		public void Blend(string name)
		{
			this[name].time = 0;
			if (!playing.Contains(name)) playing.Add(name);
		}

		public void CrossFade(string name, float fadeLength = 0.3f) { Play(name); }

		public AnimationState CrossFadeQueued(string name, float fadeLength = 0.3f)
		{
			queued.Add(name);
			return this[name];
		}

		public void Stop() { playing.Clear(); }

		public void Stop(string name) { playing.Remove(name); }

		internal void Advance(float dt)
		{
			foreach (string name in playing.ToArray())
			{
				AnimationState s = this[name];
				float before = s.time;
				s.time += dt * s.speed;
				if (s.length > 0) transform.localPosition += s.move * ((Math.Min(s.time, s.length) - before) / s.length);
				if (s.length > 0 && s.time >= s.length) playing.Remove(name);
			}
			if (playing.Count == 0 && queued.Count > 0)
			{
				Play(queued[0]);
				queued.RemoveAt(0);
			}
		}

		internal override void Copied(Component from)
		{
			foreach (var pair in ((Animation)from).states) states[pair.Key] = pair.Value.Copy();
		}
	}

	public class GUITexture : Behaviour { }

	public class AssetBundleRequest
	{
		public Object asset;
	}

	/// <summary>No bundles are built for these machines: loads find nothing.</summary>
	public class AssetBundle : Object
	{
		public Object mainAsset;

		public Object Load(string name) { return null; }

		public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest(); }
	}

	public class WWW
	{
		public AssetBundle assetBundle;
		/// <summary>No bundle is downloaded here, so a load has ended as soon as it is asked for.</summary>
		public bool isDone = true;

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			Console.WriteLine("WWW.LoadFromCacheOrDownload: " + url);
			return new WWW();
		}
	}
}
