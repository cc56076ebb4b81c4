// Stand-in for Unity 4's plain data components and assets: renderers, materials, textures,
// cameras, colliders, animation, audio, particles. They hold what the scripts set; nothing is
// drawn, simulated, sampled or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// Returns true for any non-empty bytes without decoding or resizing. Unity instead decodes
		/// PNG or JPG data, resizes the texture and returns false on data it cannot load.
		/// </summary>
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetColor(string property, Color value) { properties[property] = value; }
		public Color GetColor(string property) { return properties.TryGetValue(property, out object v) ? (Color)v : Color.white; }
		public void SetTexture(string property, Texture value) { properties[property] = value; }
		public Texture GetTexture(string property) { return properties.TryGetValue(property, out object v) ? (Texture)v : null; }
	}

	public class Mesh : Object { }

	public class Renderer : Component
	{
		Material own;
		public bool enabled = true;
		public Material sharedMaterial;
		public Material material
		{
			get { return own ?? (own = new Material { name = (sharedMaterial != null ? sharedMaterial.name : "") + " (Instance)" }); }
			set { own = value; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float depth;
		/// <summary>
		/// Returns any Camera found, whereas Unity returns the first enabled camera tagged
		/// MainCamera.
		/// </summary>
		public static Camera main { get { return (Camera)FindObjectOfType(typeof(Camera)); } }
		/// A ray from the camera's position through its forward direction, offset by the screen point.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 offset = new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, 0f) / Screen.height;
			// Ignores fieldOfView and the projection, unlike Unity, whose ray passes through the
			// projected screen point.
			return new Ray(transform.position, transform.rotation * (Vector3.forward + offset));
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}
	public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }
	public class SphereCollider : Collider { public Vector3 center; public float radius = 0.5f; }
	public class CapsuleCollider : Collider { public Vector3 center; public float radius = 0.5f, height = 2f; }

	public class Rigidbody : Component
	{
	}

	public struct ContactPoint { public Vector3 point, normal; }
	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts = new ContactPoint[0];
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class AnimationClip : Object { public float length = 1f; }
	public class AnimationState
	{
		public string name;
		public float time, speed = 1f, length = 1f, weight;
		public bool enabled;
		public WrapMode wrapMode;
	}

	/// Play and CrossFade set the playing clip; states keep time, length and speed.
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		public WrapMode wrapMode;
		public string playing;

		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}
		public bool isPlaying { get { return playing != null; } }
		public bool IsPlaying(string name) { return playing == name; }
		public bool Play() { return Play(clip != null ? clip.name : "default"); }
		public bool Play(string animation) { Set(animation); this[animation].time = 0f; return true; }
		public bool Play(string animation, PlayMode mode) { return Play(animation); }
		public void CrossFade(string animation) { Set(animation); }
		public void CrossFade(string animation, float fadeLength) { Set(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Set(animation); }
		public AnimationState CrossFadeQueued(string animation) { return CrossFadeQueued(animation, 0.3f, QueueMode.CompleteOthers); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { Set(animation); return this[animation]; }
		public void Stop() { playing = null; }
		public void Stop(string name) { if (playing == name) playing = null; }
		void Set(string name) { playing = name; this[name].enabled = true; }
	}

	public class AudioClip : Object { public float length; }
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, time;
		public bool loop, mute;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		/// <summary>
		/// Plays nothing, unlike Unity, where the clip plays once alongside whatever the source is
		/// already playing.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public int emitted;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { emitted = 0; }
		public void Emit(int count) { emitted += count; }
	}
}
