// Stand-in for Unity's UI, EventSystems, Events, Playables, Timeline, SceneManagement and
// TextMesh Pro parts, with the members that the project calls. Nothing is drawn. Unity itself
// cannot run here; see README.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Selectable : MonoBehaviour
	{
	}

	/// <summary>While enabled, pointer clicks reach the buttons below it.</summary>
	public class GraphicRaycaster : MonoBehaviour
	{
	}
}

namespace UnityEngine.EventSystems
{
	public class PhysicsRaycaster : MonoBehaviour
	{
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) => _calls.Add(call);
		public void Invoke(T0 arg0) { foreach (var c in _calls.ToList()) c(arg0); }
	}

	public class UnityEvent<T0, T1>
	{
		readonly List<UnityAction<T0, T1>> _calls = new List<UnityAction<T0, T1>>();
		public void AddListener(UnityAction<T0, T1> call) => _calls.Add(call);
		public void Invoke(T0 arg0, T1 arg1) { foreach (var c in _calls.ToList()) c(arg0, arg1); }
	}
}

namespace UnityEngine.Playables
{
	public class PlayableAsset : ScriptableObject
	{
	}

	public class PlayableDirector : Behaviour
	{
		public PlayableAsset playableAsset { get; private set; }
		public void Play(PlayableAsset asset) { playableAsset = asset; }
	}
}

namespace UnityEngine.Timeline
{
	public class TimelineAsset : Playables.PlayableAsset
	{
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public enum LoadSceneMode
	{
		Single
	}

	/// <summary>
	/// A scene load happens at the end of the frame: root objects not kept by DontDestroyOnLoad are
	/// destroyed, the active scene changes and sceneLoaded lets the host lay the new scene out.
	/// </summary>
	public static class SceneManager
	{
		static Scene _active;
		static string _pending;
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		internal static bool loading => _pending != null;
		public static Scene GetActiveScene() => _active;
		public static void LoadScene(string sceneName) { _pending = sceneName; }

		internal static void Reset()
		{
			_active = new Scene { name = "" };
			_pending = null;
		}

		internal static void LoadPending()
		{
			if (_pending == null) return;
			_active = new Scene { name = _pending };
			_pending = null;
			foreach (var g in GameObject.all.Where(g => g.transform.parent == null && !g.keep).ToList()) g.DestroyTree();
			sceneLoaded?.Invoke(_active, LoadSceneMode.Single);
		}
	}
}

namespace TMPro
{
	public class TextMeshProUGUI : UnityEngine.UI.Graphic
	{
		public string text = "";
	}
}
