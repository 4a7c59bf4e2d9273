// Stand-in of Unity's player (not the engine): sets the build's scene list, loads scene 0, runs frames,
// delivers taps as Unity's event system does and prints what a person would see. Tests drive it the same way.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
	/// <summary>The build's scenes, in the order of ABScenes.</summary>
	public static readonly string[][] Scenes =
	{
		new[] { "Scenes/Init", "Scenes/PerformanceOverlay" },
		new[] { "Scenes/MainMenu" },
		new[] { "Scenes/Gameplay" },
	};

	public static void Start()
	{
		// Unity loads the game's scripts with the player; here their assembly loads with its first type.
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(ABScenes).TypeHandle);
		PlayerLoop.Reset();
		PlayerPrefs.Reload();
		SceneManager.BuildScenes = Scenes;
		SceneManager.Load(0, LoadSceneMode.Single);
		PlayerLoop.RunFrame();
	}

	/// <summary>Runs frames for that much game time.</summary>
	public static void Wait(float seconds)
	{
		float end = Time.time + seconds;
		while (Time.time < end - 1e-4f) PlayerLoop.RunFrame();
	}

	/// <summary>Instantiates another root view as the only scene.</summary>
	public static void Open(string view)
	{
		try { SceneManager.LoadViews(-1, view, new[] { view }, LoadSceneMode.Single); }
		catch (FileNotFoundException) { Console.WriteLine("[player] no view " + view); return; }
		PlayerLoop.RunFrame();
	}

	static string Plain(string name) { return name.EndsWith("(Clone)") ? name.Substring(0, name.Length - 7) : name; }

	/// <summary>A tap on the active object named name (the topmost one; "name#n" is the nth in screen order where copies share
	/// a name); false when there is none or a raycast filter refuses it.</summary>
	public static bool Tap(string name)
	{
		int hash = name.LastIndexOf('#'), nth = 0;
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth)) name = name.Substring(0, hash);
		var named = SceneManager.LiveObjects().Where(go => go.activeInHierarchy && Plain(go.name) == name).ToList();
		var target = nth > 0 ? named.ElementAtOrDefault(nth - 1) : named.LastOrDefault();
		if (target == null) { Console.WriteLine("[player] no active object " + name); return false; }
		var data = new PointerEventData { position = target.transform.position };
		for (var t = target.transform; t != null; t = t.parent)
			foreach (var filter in t.GetComponents<ICanvasRaycastFilter>())
				if ((!(filter is Behaviour b) || b.isActiveAndEnabled) && !RaycastValid(filter, data))
				{
					Console.WriteLine("[player] the tap on " + name + " falls through");
					return false;
				}
		ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerEnterHandler);
		ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
		ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler);
		ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerClickHandler);
		ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerExitHandler);
		PlayerLoop.RunFrame();
		return true;
	}

	/// <summary>Asks a raycast filter; one that throws is logged as Unity logs it, and the tap is lost.</summary>
	static bool RaycastValid(ICanvasRaycastFilter filter, PointerEventData data)
	{
		try { return filter.IsRaycastLocationValid(data.position, Camera.main); }
		catch (Exception e) { PlayerLoop.LogException(e); return false; }
	}

	/// <summary>OnApplicationPause to the active components that have it.</summary>
	public static void Pause(bool paused)
	{
		foreach (var mb in SceneManager.LiveObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<MonoBehaviour>()).ToList())
			if (mb.isActiveAndEnabled && PlayerLoop.FindMessage(mb.GetType(), "OnApplicationPause") != null) PlayerLoop.Send(mb, "OnApplicationPause", paused);
		PlayerLoop.RunFrame();
	}

	/// <summary>What a person would see: texts, buttons and toggles, image fills, animator parameters, what plays.</summary>
	public static string Screen()
	{
		var sb = new StringBuilder();
		var audio = new List<string>();
		foreach (var go in SceneManager.LiveObjects().Where(o => o.activeInHierarchy))
		{
			string n = Plain(go.name);
			foreach (var c in go.GetComponents<Component>())
			{
				if (c is Behaviour b && !b.enabled) continue;
				switch (c)
				{
					case TextMeshProUGUI tmp when tmp.text != "": sb.AppendLine("text   " + n + ": " + tmp.text.Replace("\n", " / ")); break;
					case Text text when text.text != "": sb.AppendLine("text   " + n + ": " + text.text.Replace("\n", " / ")); break;
					case SCToggle sct: sb.AppendLine("toggle " + n + (sct.IsOn ? " on" : " off") + (sct.IsInteractable ? "" : " (disabled)")); break;
					case SCButton scb: sb.AppendLine("button " + n + (scb.IsInteractable ? "" : " (disabled)")); break;
					case Toggle toggle: sb.AppendLine("toggle " + n + (toggle.isOn ? " on" : " off") + (toggle.interactable ? "" : " (disabled)")); break;
					case Button button: sb.AppendLine("button " + n + (button.interactable ? "" : " (disabled)")); break;
					case Image image when image.type == Image.Type.Filled || image.fillAmount < 1f: sb.AppendLine("image  " + n + " fill " + image.fillAmount.ToString("0.00")); break;
					case Animator animator when animator.Describe() != "": sb.AppendLine("anim   " + n + ": " + animator.Describe() + (animator.speed != 1f ? " (speed " + animator.speed + ")" : "")); break;
					case ParticleSystem ps: sb.AppendLine("fx     " + n + (ps.isPlaying ? " playing" : " paused") + (ps.emission.enabled ? ", emitting" : "")); break;
					case AudioSource source when source.isPlaying && source.clip != null: audio.Add(source.clip.name + (source.loop ? " (loop)" : "")); break;
				}
			}
		}
		sb.AppendLine("audio  " + (audio.Count == 0 ? "-" : string.Join(", ", audio)));
		sb.AppendLine(string.Format("device {0}x{1}, {2} fps, time x{3}, quality {4}, texture limit {5}",
			UnityEngine.Screen.width, UnityEngine.Screen.height, Application.targetFrameRate, Time.timeScale, QualitySettings.Level, QualitySettings.masterTextureLimit));
		return sb.ToString();
	}

	/// <summary>Reads commands, one a line: tap NAME[#N], wait SECONDS, screen, background, foreground, open VIEW.</summary>
	public static void Run(TextReader input)
	{
		string line;
		while ((line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line == "" || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			int space = line.IndexOf(' ');
			string command = space < 0 ? line : line.Substring(0, space), arg = space < 0 ? "" : line.Substring(space + 1).Trim();
			switch (command)
			{
				case "tap": Tap(arg); break;
				case "wait" when float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds): Wait(seconds); break;
				case "screen": Console.Write(Screen()); break;
				case "background": Pause(true); break;
				case "foreground": Pause(false); break;
				case "open": Open(arg); break;
				default: Console.WriteLine("[player] commands: tap NAME[#N], wait SECONDS, screen, background, foreground, open VIEW"); break;
			}
		}
	}
}
