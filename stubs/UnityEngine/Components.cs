// Stand-in of Unity (not the engine): the built-in components the game uses. They keep state (animator
// parameters, what plays) instead of rendering or sounding; the player prints that state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		/// <summary>
		/// Returns the first active Camera found, whatever its tag, unlike Unity, which returns the
		/// first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public class Texture2D : Object
	{
		internal Color[] pixels;
		public int width { get; internal set; }
		public int height { get; internal set; }

		/// <summary>The pixel at x, y; coordinates outside the texture are clamped, as Unity does.</summary>
		public Color GetPixel(int x, int y)
		{
			if (pixels == null) throw new UnityException("Texture '" + name + "' is not readable");
			x = Math.Max(0, Math.Min(width - 1, x));
			y = Math.Max(0, Math.Min(height - 1, y));
			return pixels[y * width + x];
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect textureRect;
		public Vector4 border;
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioSource : Behaviour
	{
		public bool playOnAwake = true;
		public float volume = 1f;
		public bool loop;
		public AudioClip clip;
		public AudioRolloffMode rolloffMode;
		public float minDistance = 1f;
		bool playing, paused;
		float startedAt, pausedAt;

		/// <summary>Seconds into the clip.</summary>
		public float time
		{
			get { return !playing ? 0 : (paused ? pausedAt : Time.time) - startedAt; }
			set { startedAt = (paused ? pausedAt : Time.time) - value; }
		}
		public bool isPlaying { get { return playing && !paused && (loop || clip == null || Time.time - startedAt < clip.length); } }
		public void Play() { playing = true; paused = false; startedAt = Time.time; }
		public void Stop() { playing = false; paused = false; }
		public void Pause() { if (playing && !paused) { paused = true; pausedAt = Time.time; } }
		public void UnPause() { if (paused) { paused = false; startedAt += Time.time - pausedAt; } }
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime;
	}

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class Animator : Behaviour
	{
		static readonly Dictionary<int, string> hashes = new Dictionary<int, string>();
		/// <summary>The controller's state machine behaviours.</summary>
		public StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];
		public float speed = 1f;
		internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public static int StringToHash(string name)
		{
			int hash = name.Aggregate(17, (h, ch) => unchecked(h * 31 + ch));
			hashes[hash] = name;
			return hash;
		}
		public void SetTrigger(string name) { parameters[name] = "trigger"; }
		public void ResetTrigger(string name) { parameters.Remove(name); }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v is bool b && b; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetInteger(int id, int value) { parameters[hashes.TryGetValue(id, out var n) ? n : "#" + id] = value; }
		public T GetBehaviour<T>() where T : StateMachineBehaviour { return behaviours.OfType<T>().FirstOrDefault(); }
		/// <summary>Parameters as the player prints them.</summary>
		public string Describe() { return string.Join(" ", parameters.Select(p => p.Key + "=" + p.Value)); }
	}

	public class AnimationState
	{
		public float speed = 1f;
	}

	public class Animation : Behaviour
	{
		/// <summary>Names of the legacy clips this component holds.</summary>
		public string[] clips = new string[0];
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				if (!clips.Contains(name)) return null;
				if (!states.TryGetValue(name, out var state)) states[name] = state = new AnimationState();
				return state;
			}
		}
	}

	public class ParticleSystem : Component
	{
		public struct EmissionModule
		{
			internal ParticleSystem system;
			public bool enabled { get { return system.emitting; } set { system.emitting = value; } }
		}

		internal bool emitting = true, playing = true;
		internal float simulated;
		public EmissionModule emission { get { return new EmissionModule { system = this }; } }
		public bool isPlaying { get { return playing; } }
		/// <summary>
		/// Only adds to a counter and leaves isPlaying as it was, unlike Unity, which simulates the
		/// particles and then pauses the system.
		/// </summary>
		public void Simulate(float t) { simulated += t; }
		public void Play() { playing = true; }
		public void Pause() { playing = false; }
	}

	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}

	public static class RectTransformUtility
	{
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			// Subtracts the rect's position and always returns true, ignoring the camera, rotation
			// and scale, unlike Unity, which projects the point through the camera onto the rect's
			// plane and can return false.
			localPoint = screenPoint - (Vector2)rect.position;
			return true;
		}
	}
}
