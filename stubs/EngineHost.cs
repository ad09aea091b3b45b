// Stand-in for the Unity engine's frame loop and host, as the player and the tests drive it:
// Awake when a component is added to an active object, Start before an object's first Update,
// then Update, coroutines and tweens each frame, on simulated time. Unity itself cannot run
// here; see README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

		/// <summary>True once the game has called Application.Quit.</summary>
		public static bool quitRequested { get; internal set; }

		/// <summary>True while a Start, a coroutine, a tween or a scene load is still to run.</summary>
		public static bool busy => coroutines.Count > 0 || DG.Tweening.DOTween.tweens.Count > 0 || SceneManager.loading
			|| GameObject.all.Any(g => g.components.OfType<MonoBehaviour>().Any(b => !b.started && Live(b)));

		/// <summary>Empties the world and points the application at a product, version and data folder.</summary>
		public static void Reset(string productName, string version, string dataFolder)
		{
			foreach (var g in GameObject.all.ToList()) g.DestroyTree();
			coroutines.Clear();
			DG.Tweening.DOTween.KillAll();
			Time.Reset();
			quitRequested = false;
			Application.productName = productName;
			Application.version = version;
			Application.persistentDataPath = dataFolder;
			Application.dataPath = AppContext.BaseDirectory;
			System.IO.Directory.CreateDirectory(dataFolder);
			PlayerPrefs.Load();
			SceneManager.Reset();
		}

		/// <summary>Runs one frame that advances the clock by delta seconds.</summary>
		public static void Frame(float delta = 1f / 60f)
		{
			Time.Advance(delta);
			var behaviours = GameObject.all.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).ToList();
			foreach (var mb in behaviours.Where(b => !b.started && Live(b)))
			{
				mb.started = true;
				Send(mb, "Start");
			}
			foreach (var mb in behaviours.Where(b => b.started && Live(b))) Send(mb, "Update");
			foreach (var c in coroutines.ToList())
			{
				if (!coroutines.Contains(c)) continue;
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
				else if (Step(c)) coroutines.Remove(c);
			}
			DG.Tweening.DOTween.Step(Time.deltaTime);
			SceneManager.LoadPending();
		}

		/// <summary>Runs frames of the given length until the clock has moved on by seconds.</summary>
		public static void Run(float seconds, float delta = 1f / 60f)
		{
			float end = Time.unscaledTime + seconds - delta / 2;
			while (Time.unscaledTime < end) Frame(delta);
		}

		static bool Live(MonoBehaviour b) => b && b.enabled && b.awoken && b.gameObject.activeInHierarchy;

		internal static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;
			Send(mb, "Awake");
		}

		internal static void AwakeTree(GameObject g)
		{
			foreach (var mb in g.components.OfType<MonoBehaviour>().ToList()) Awake(mb);
			foreach (Transform child in g.transform) if (child.gameObject.activeSelf) AwakeTree(child.gameObject);
		}

		/// <summary>Calls the parameterless message of that name declared on the class or a base, private ones too.</summary>
		static void Send(MonoBehaviour mb, string message)
		{
			for (var t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m == null) continue;
				try
				{
					var r = m.Invoke(mb, null);
					if (r is IEnumerator e) mb.StartCoroutine(e);
				}
				catch (TargetInvocationException ex)
				{
					Debug.LogException(ex.InnerException);
				}
				return;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine(owner, routine);
			if (!Step(c)) coroutines.Add(c);
			return c;
		}

		/// <summary>Runs a coroutine on to its next wait; true once it has ended.</summary>
		static bool Step(Coroutine c)
		{
			if (c.frame == Time.frameCount) return false;
			if (c.wait is Coroutine o && !o.done) return false;
			c.frame = Time.frameCount;
			c.wait = null;
			try
			{
				while (c.stack.Count > 0)
				{
					var top = c.stack.Peek();
					if (!top.MoveNext()) { c.stack.Pop(); continue; }
					if (top.Current is IEnumerator inner) { c.stack.Push(inner); continue; }
					c.wait = top.Current;
					return false;
				}
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
			}
			c.done = true;
			return true;
		}

		/// <summary>Gives the null list, array and string fields that Unity would serialize an empty value.</summary>
		internal static void FillSerializedFields(Component c)
		{
			for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.GetValue(c) != null) continue;
					if (f.FieldType == typeof(string)) f.SetValue(c, "");
					else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && !f.FieldType.GetGenericArguments()[0].IsInterface) f.SetValue(c, Activator.CreateInstance(f.FieldType));
				}
			}
		}
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup => unscaledTime;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		internal static void Advance(float delta)
		{
			frameCount++;
			unscaledDeltaTime = delta;
			unscaledTime += delta;
			deltaTime = delta * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = 0;
			timeScale = 1f;
		}
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int frame = -1;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float _end;
		public WaitForSecondsRealtime(float time) { _end = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting => Time.realtimeSinceStartup < _end - 0.0001f;
	}
}
