// Stand-in of Unity (not the engine): scenes as lists of root views, loaded from the scene list the player
// gives; and PlayerPrefs, kept in the file that the PLAYERPREFS_FILE environment variable names (in memory
// without it).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public class Scene
	{
		public int buildIndex { get; internal set; }
		public string name { get; internal set; }
		internal readonly List<GameObject> roots = new List<GameObject>();
	}

	public static class SceneManager
	{
		/// <summary>The build's scene list: index -> the Resources paths of the root views that scene holds.</summary>
		public static string[][] BuildScenes = new string[0][];
		static readonly List<Scene> loaded = new List<Scene>();
		static readonly Scene dontDestroy = new Scene { buildIndex = -1, name = "DontDestroyOnLoad" };
		static Scene active;

		public static IEnumerable<Scene> LoadedScenes { get { return loaded; } }

		internal static void Reset() { loaded.Clear(); dontDestroy.roots.Clear(); active = null; }

		/// <summary>Every live object of every loaded scene, roots first, in hierarchy order.</summary>
		public static IEnumerable<GameObject> LiveObjects()
		{
			foreach (var scene in loaded.Concat(new[] { dontDestroy }).ToList())
				foreach (var root in scene.roots.ToList())
					foreach (var go in Walk(root)) yield return go;
		}
		static IEnumerable<GameObject> Walk(GameObject go)
		{
			yield return go;
			foreach (var child in go.transform.children.ToList())
				foreach (var d in Walk(child.gameObject)) yield return d;
		}

		internal static void AddRoot(GameObject go)
		{
			if (active == null) { active = new Scene { buildIndex = -1, name = "Untitled" }; loaded.Add(active); }
			active.roots.Add(go);
		}
		internal static void RemoveRoot(GameObject go)
		{
			foreach (var scene in loaded.Concat(new[] { dontDestroy })) scene.roots.Remove(go);
		}
		internal static void MoveToDontDestroy(GameObject go)
		{
			RemoveRoot(go);
			dontDestroy.roots.Add(go);
		}

		public static void LoadScene(int sceneBuildIndex) { LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
		{
			var op = new AsyncOperation();
			PlayerLoop.endOfFrame.Add(() => { Load(sceneBuildIndex, mode); op.isDone = true; });
			return op;
		}

		/// <summary>Loads a scene of the build's list now (the player starts scene 0 this way).</summary>
		public static Scene Load(int sceneBuildIndex, LoadSceneMode mode)
		{
			return LoadViews(sceneBuildIndex, "Scene" + sceneBuildIndex, BuildScenes[sceneBuildIndex], mode);
		}

		/// <summary>Loads root views as a scene: Single destroys every loaded scene's objects but DontDestroyOnLoad ones.</summary>
		public static Scene LoadViews(int buildIndex, string name, string[] rootViews, LoadSceneMode mode)
		{
			var templates = rootViews.Select(path => Resources.Load<GameObject>(path) ?? throw new FileNotFoundException("no root view " + path)).ToList();
			if (mode == LoadSceneMode.Single)
			{
				foreach (var scene in loaded.ToList())
					foreach (var root in scene.roots.ToList()) PlayerLoop.DestroyNow(root);
				loaded.Clear();
				active = null;
			}
			var newScene = new Scene { buildIndex = buildIndex, name = name };
			loaded.Add(newScene);
			var previous = active;
			active = newScene;
			foreach (var template in templates) Cloner.Instantiate(template, false);
			if (mode == LoadSceneMode.Additive && previous != null) active = previous;
			return newScene;
		}

		public static void UnloadScene(int sceneBuildIndex)
		{
			var scene = loaded.FirstOrDefault(s => s.buildIndex == sceneBuildIndex);
			if (scene == null) return;
			foreach (var root in scene.roots.ToList()) Object.Destroy(root);
			PlayerLoop.endOfFrame.Add(() => loaded.Remove(scene));
			if (active == scene) active = loaded.FirstOrDefault(s => s != scene);
		}
	}
}

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;

		static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE"); } }

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
				{
					var path = FilePath;
					var text = !string.IsNullOrEmpty(path) && File.Exists(path) ? File.ReadAllText(path) : "";
					values = text.Trim() != ""
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(text)
						: new Dictionary<string, JsonElement>();
				}
				return values;
			}
		}

		static void Set(string key, object value)
		{
			Values[key] = JsonSerializer.SerializeToElement(value);
			Save();
		}

		static void Save()
		{
			if (!string.IsNullOrEmpty(FilePath)) File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
		}
		public static void SetInt(string key, int value) { Set(key, value); }
		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
		}
		public static void SetString(string key, string value) { Set(key, value); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		/// <summary>Forgets what is in memory, so the next read loads the file again (a new run of the app).</summary>
		public static void Reload() { values = null; }
	}
}
