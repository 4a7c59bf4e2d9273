// Stand-in of Unity (not the engine): value types, math, time, logging, device and application settings,
// and the attributes the game's scripts carry.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Serializable]
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override string ToString() { return "(" + x + ", " + y + ")"; }
	}

	[Serializable]
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	[Serializable]
	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	[Serializable]
	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	[Serializable]
	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color magenta { get { return new Color(1, 0, 1, 1); } }
		public override string ToString() { return string.Format("RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a); }
	}

	[Serializable]
	public class AnimationCurve
	{
		/// <summary>Keys as (time, value) pairs; the curve is linear between them.</summary>
		public Vector2[] keys = new Vector2[0];

		/// <summary>
		/// Key tangents play no part here, unlike Unity, whose curves bend by them between keys.
		/// </summary>
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0;
			if (time <= keys[0].x) return keys[0].y;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].x) return Mathf.Lerp(keys[i - 1].y, keys[i].y, Mathf.InverseLerp(keys[i - 1].x, keys[i].x, time));
			return keys[keys.Length - 1].y;
		}
	}

	public static class Mathf
	{
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static int Max(params int[] values) { return values.Length == 0 ? 0 : values.Max(); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static float Clamp01(float t) { return Math.Max(0f, Math.Min(1f, t)); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float InverseLerp(float a, float b, float value) { return a != b ? Clamp01((value - a) / (b - a)) : 0f; }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random();
		/// <summary>An int from min (inclusive) to max (exclusive).</summary>
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
		/// <summary>A float from min to max, both inclusive.</summary>
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message)
		{
			// Also records the message in PlayerLoop.Errors, and writes to standard output rather
			// than Unity's log.
			PlayerLoop.Errors.Add(message + "");
			Console.WriteLine("ERROR " + message);
		}
	}

	public static class Time
	{
		static float timeScaleValue = 1f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float timeScale { get { return timeScaleValue; } set { timeScaleValue = value; } }
		internal static void Advance(float step) { deltaTime = step * timeScaleValue; time += deltaTime; }
		internal static void Reset() { time = 0; deltaTime = 0; timeScaleValue = 1f; }
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int width = 1920, height = 1080;
		public static int sleepTimeout;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
		/// <summary>
		/// The fullscreen argument is ignored, unlike Unity, which also switches the fullscreen
		/// mode.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class Input
	{
		public static bool multiTouchEnabled = true;
	}

	public enum SystemLanguage { English, Italian, Portuguese, German, French, Czech, Unknown }

	public static class Application
	{
		/// <summary>
		/// Fixed at true, unlike Unity, which gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// Always English, unlike Unity, which reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static int targetFrameRate = -1;
		/// <summary>
		/// Only prints the address, unlike Unity, which opens it with the system's handler.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
	}

	public static class QualitySettings
	{
		public static int Level { get; private set; } = 2;
		public static int masterTextureLimit;
		public static void IncreaseLevel(bool applyExpensiveChanges = false) { Level = Math.Min(5, Level + 1); }
		public static void DecreaseLevel(bool applyExpensiveChanges = false) { Level = Math.Max(0, Level - 1); }
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } }
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class FormerlySerializedAsAttribute : Attribute
	{
		public string oldName { get; }
		public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			// Only prints the event and returns nothing, unlike Unity, which sends it to the
			// analytics service and returns a result.
			Console.WriteLine("[Analytics] " + customEventName + " {" + string.Join(", ", (eventData ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + p.Value)) + "}");
		}
	}
}
