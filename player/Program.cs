// The start: does Unity's part of starting the game. It lays out the first scene and the title
// scene as the editor would have, runs frames on the stand-in engine, and takes commands from
// standard input: click NAME, wait SECONDS, quit. After each it prints the screen.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;
using UnityEngine.UI;
using TMPro;
using CoreSystem;
using CoreSystem.Expander;
using CoreSystem.RootManager;
using CoreSystem.SoundManager;
using CoreSystem.UI;
using TitleScene;

public static class SceneLayout
{
	static SceneLayout()
	{
		SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "TitleScene") Title(); };
	}

	/// <summary>
	/// The first scene: the core object, kept across scenes, with the route manager.
	/// </summary>
	public static GameObject Core()
	{
		var core = new GameObject("CoreSystem");
		UnityEngine.Object.DontDestroyOnLoad(core);
		core.AddComponent<CoreModalControl>();
		core.AddComponent<SoundManager5>();
		var front = Child(core.transform, "FrontCanvas");
		front.AddComponent<CanvasGroup>().alpha = 1f;
		front.AddComponent<FrontView>();
		core.AddComponent<RootManager>();
		return core;
	}

	/// <summary>
	/// TitleScene: the title panel with its view, texts, timelines, BGM and buttons.
	/// </summary>
	public static void Title()
	{
		new GameObject("MainCamera");
		var root = new GameObject("TitleControl");
		root.SetActive(false);
		var titlePanel = Child(Child(root.transform, "TitleCanvas").transform, "Title_Panel");
		titlePanel.AddComponent<CanvasGroup>();
		Child(titlePanel.transform, "Logo").AddComponent<Image>();
		var panel = Child(titlePanel.transform, "Panel");
		panel.AddComponent<CanvasGroup>();
		var uiPanel = Child(Child(root.transform, "UiCanvas").transform, "UiPanel");
		Child(uiPanel.transform, "GameText").AddComponent<TextMeshProUGUI>();
		Child(uiPanel.transform, "SystemText").AddComponent<TextMeshProUGUI>();

		root.AddComponent<GraphicRaycaster>();
		var view = root.AddComponent<TitleView>();
		var control = root.AddComponent<TitleControl>();
		Set(view, "_playableDirector", root.AddComponent<PlayableDirector>());
		Set(view, "_timelineAsset", new TimelineAsset[] { ScriptableObject.CreateInstance<TimelineAsset>(), ScriptableObject.CreateInstance<TimelineAsset>() });
		Set(control, "_bgmName", "title_bgm");
		Set(control, "_buttons", new[]
		{
			Button(panel, "StartButton", "Start", control.OnStart),
			Button(panel, "InitStartButton", "Init Start", control.OnInitStart),
			Button(panel, "LoadButton", "Load", control.OnLoadShow),
			Button(panel, "ExtraButton", "Extra", control.OnSceneRecollection),
			Button(panel, "OptionButton", "Option", control.OnOptionShow),
			Button(panel, "TutorialButton", "Tutorial", control.OnSceneTutorial),
			Button(panel, "DebugButton", "Debug", e => control.OnDebugStart()),
			Button(panel, "QuitButton", "Quit", control.OnQuit),
		});
		SetComponentAttribute.Bind(root);
		root.SetActive(true);
	}

	static GameObject Child(Transform parent, string name)
	{
		var g = new GameObject(name);
		g.transform.SetParent(parent);
		return g;
	}

	static GameObject Button(GameObject panel, string name, string label, UnityEngine.Events.UnityAction<ButtonEventData> onClick)
	{
		return PanelLayout.AddButton(panel.transform, name, label, onClick).gameObject;
	}

	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}
}

public static class ConsolePlayer
{
	public const string ProductName = "Game";
	public const string Version = "1.0.0";

	/// <summary>
	/// Starts the game on a data folder and runs it until the motions end; gives the screen.
	/// </summary>
	public static string Start(string dataFolder)
	{
		EngineHost.Reset(ProductName, Version, dataFolder);
		SceneLayout.Core();
		return RunUntilStill();
	}

	/// <summary>
	/// Carries out one command and gives the screen; null once the game has quit or at "quit".
	/// </summary>
	public static string Command(string line)
	{
		var words = line.Trim().Split(' ', 2);
		switch (words[0])
		{
			case "quit":
				return null;
			case "wait":
				EngineHost.Run(float.Parse(words[1]));
				return EngineHost.quitRequested ? null : Screen();
			case "click":
				string note = Click(words.Length > 1 ? words[1] : "");
				string screen = RunUntilStill();
				return EngineHost.quitRequested ? null : note + screen;
			default:
				return "commands: click NAME, wait SECONDS, quit\n";
		}
	}

	/// <summary>
	/// A pointer click reaches a button only while the raycaster above it lets input through.
	/// </summary>
	static string Click(string name)
	{
		var target = GameObject.Find(name);
		if (target == null || target.GetComponent<ButtonExpander>() == null) return "no button " + name + "\n";
		for (var t = target.transform; t != null; t = t.parent)
		{
			var raycaster = t.GetComponent<GraphicRaycaster>();
			if (raycaster == null) continue;
			if (!raycaster.enabled) return "input is stopped: " + name + " was not clicked\n";
			break;
		}
		CoreMonoBehaviour.ExecuteEventClick(target);
		return "";
	}

	static string RunUntilStill()
	{
		float end = Time.unscaledTime + 120f;
		do EngineHost.Frame(); while (EngineHost.busy && Time.unscaledTime < end && !EngineHost.quitRequested);
		return Screen();
	}

	public static string Screen()
	{
		var s = new StringBuilder();
		s.AppendLine("scene: " + SceneManager.GetActiveScene().name);
		s.AppendLine("node: " + RootManager.Instance.GetCurrentNode()?.Name);
		var open = UnityEngine.Object.FindObjectsOfType<GraphicRaycaster>().Where(r => r.enabled).Select(r => r.name).ToList();
		s.AppendLine("input: " + (open.Count > 0 ? "let through to " + string.Join(", ", open) : "stopped"));
		s.AppendLine("bgm: " + SoundManager5.Instance.playingBgm);
		foreach (var t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.GetComponent<ButtonExpander>() == null)) s.AppendLine("text " + t.name + ": " + t.text);
		foreach (var t in UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>()) s.AppendLine("text " + t.name + ": " + t.text);
		foreach (var b in UnityEngine.Object.FindObjectsOfType<ButtonExpander>()) s.AppendLine("button " + b.name + ": " + b.GetComponent<Text>()?.text);
		return s.ToString();
	}

	public static void Main(string[] args)
	{
		string data = args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "savedata");
		Console.Write(Start(Path.GetFullPath(data)));
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "") continue;
			Console.WriteLine("> " + line);
			string screen = Command(line);
			if (screen == null) break;
			Console.Write(screen);
		}
		Console.WriteLine("bye");
	}
}
