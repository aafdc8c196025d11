// Stands in for the Unity engine: built-in components (renderers, camera, animation, particles, audio, collider); they keep state and draw or sound nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m_mat;
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public Material material { get { return m_mat ?? (m_mat = new Material { m_strName = name }); } set { m_mat = value; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class SkinnedMeshRenderer : Renderer { }

	public sealed class Camera : Behaviour
	{
		public float depth { get; set; }
		public static Camera main
		{
			get
			{
				// Unlike Unity, which gives null when no enabled camera is tagged MainCamera, this
				// stub falls back to the first active camera of any tag.
				foreach (Object o in PlayerLoop.FindAll(typeof(Camera))) if (((Camera)o).isActiveAndEnabled && ((Camera)o).tag == "MainCamera") return (Camera)o;
				foreach (Object o in PlayerLoop.FindAll(typeof(Camera))) if (((Camera)o).isActiveAndEnabled) return (Camera)o;
				return null;
			}
		}
		// An orthographic camera of the screen's size at the camera's position, looking forward
		public Ray ScreenPointToRay(Vector3 pos)
		{
			Vector3 o = transform.position + new Vector3(pos.x - Screen.width / 2f, pos.y - Screen.height / 2f, 0f);
			return new Ray(o, transform.rotation * Vector3.forward);
		}
		public Vector3 ScreenToViewportPoint(Vector3 pos) { return new Vector3(pos.x / Screen.width, pos.y / Screen.height, pos.z); }
	}

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	// Plays a clip for its length on Time's clock
	public sealed class Animation : Behaviour
	{
		List<AnimationClip> m_lClips = new List<AnimationClip>();
		List<string> m_lNames = new List<string>();
		string m_strPlaying;
		float m_fEnd;
		AnimationClip m_clip;
		// A blank placeholder's default clip is its empty clip named "", which Clip(name) makes
		public AnimationClip clip { get { return m_clip ?? GetClip(string.Empty); } set { m_clip = value; } }
		public AnimationState this[string name]
		{
			get
			{
				int i = Clip(name);
				if (i < 0) return null;
				while (m_lStates.Count <= i) m_lStates.Add(null);
				return m_lStates[i] ?? (m_lStates[i] = new AnimationState { clip = m_lClips[i] });
			}
		}
		List<AnimationState> m_lStates = new List<AnimationState>();
		public bool playAutomatically { get; set; } = true;
		public bool isPlaying { get { return m_strPlaying != null && Time.time < m_fEnd; } }
		public bool IsPlaying(string name) { return isPlaying && m_strPlaying == name; }
		public void AddClip(AnimationClip clip, string newName)
		{
			int i = m_lNames.IndexOf(newName);
			if (i >= 0) { m_lClips[i] = clip; if (i < m_lStates.Count) m_lStates[i] = null; } else { m_lNames.Add(newName); m_lClips.Add(clip); }
		}
		public AnimationClip GetClip(string name) { int i = Clip(name); return i < 0 ? null : m_lClips[i]; }
		// A blank placeholder's animation has every clip the code names (empty, length 0)
		int Clip(string name)
		{
			int i = m_lNames.IndexOf(name);
			if (i < 0 && gameObject != null && gameObject.m_bBlank) { AddClip(new AnimationClip { name = name }, name); i = m_lNames.Count - 1; }
			return i;
		}
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			AnimationClip c = GetClip(animation);
			if (c == null && clip != null && clip.name == animation) c = clip;
			if (c == null) return false;
			m_strPlaying = animation;
			m_fEnd = Time.time + c.length;
			return true;
		}
		// Starts after the playing clip ends (or now)
		public void PlayQueued(string animation)
		{
			AnimationClip c = GetClip(animation);
			if (c == null) return;
			float start = isPlaying ? m_fEnd : Time.time;
			m_strPlaying = animation;
			m_fEnd = start + c.length;
		}
		public void Stop() { m_strPlaying = null; }
		public void Stop(string name) { if (m_strPlaying == name) m_strPlaying = null; }
	}

	public sealed class AnimationState
	{
		public AnimationClip clip { get; internal set; }
		public float length { get { return clip == null ? 0f : clip.length; } }
		public float speed { get; set; } = 1f;
		public float normalizedTime { get; set; }
	}

	public sealed class ParticleSystem : Component
	{
		public Color startColor { get; set; } = Color.white;
		public float duration { get; set; } = 5f;
		public float startDelay { get; set; }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, even past the clip's end with loop off, unlike Unity,
		/// where it turns false when a non-looping clip finishes.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// Empty here, so it neither sounds nor changes isPlaying.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
	}

	public sealed class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public sealed class GUITexture : Behaviour
	{
	}
}
