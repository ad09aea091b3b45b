// Stand-in for Unity's services: Application, Debug, SystemInfo, Screen, PlayerPrefs (kept in a
// file in the persistent data folder), Resources (read from the Resources folder beside the
// running program), the asset types and the attributes the project uses. Unity itself cannot run
// here; see README.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Always true here; in Unity it is false when code runs in the editor outside play mode.
	/// </summary>
	public static class Application
	{
		public static string productName { get; internal set; } = "";
		public static string version { get; internal set; } = "";
		public static bool isPlaying => true;
		public static string dataPath { get; set; } = AppContext.BaseDirectory;
		public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
		public static string persistentDataPath { get; internal set; } = "";
		/// <summary>
		/// Only sets a flag that the host reads; Unity closes a built player instead.
		/// </summary>
		public static void Quit() { EngineHost.quitRequested = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogException(Exception e) { Console.Error.WriteLine(e); }
	}

	public static class SystemInfo
	{
		public static string operatingSystem => RuntimeInformation.OSDescription;
		public static Rendering.GraphicsDeviceType graphicsDeviceType => Rendering.GraphicsDeviceType.Null;
		public static string graphicsDeviceName => "Null Device";
		public static int graphicsMemorySize => 0;
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1920 by 1080 at 60 Hz; Unity reports the display's real resolution.
		/// </summary>
		public static Resolution currentResolution => new Resolution { width = 1920, height = 1080, refreshRate = 60 };
	}

	/// <summary>Values are kept as typed text in PlayerPrefs.json in the persistent data folder.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> _values = new Dictionary<string, string>();
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		internal static void Load()
		{
			_values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
		}

		public static bool HasKey(string key) => _values.ContainsKey(key);
		public static int GetInt(string key, int defaultValue = 0) => _values.TryGetValue(key, out var v) && v.StartsWith("i:") ? int.Parse(v.Substring(2)) : defaultValue;
		public static string GetString(string key, string defaultValue = "") => _values.TryGetValue(key, out var v) && v.StartsWith("s:") ? v.Substring(2) : defaultValue;
		public static void SetInt(string key, int value) => Set(key, "i:" + value);
		public static void SetString(string key, string value) => Set(key, "s:" + value);

		static void Set(string key, string value)
		{
			_values[key] = value;
			// Every set writes the whole file at once, whereas Unity keeps changes in memory until
			// Save is called or the application quits.
			Save();
		}

		public static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(_values));
		}
	}

	/// <summary>Assets are files below the Resources folder, named by their path without the last extension.</summary>
	public static class Resources
	{
		static readonly string[] _images = { ".png", ".jpg", ".jpeg" };
		static readonly string[] _sounds = { ".wav", ".ogg", ".mp3" };

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

		public static Object Load(string path, Type type)
		{
			var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
				.Select(Make).FirstOrDefault(type.IsInstanceOfType);
		}

		public static Object[] LoadAll(string path, Type type)
		{
			var dir = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (!Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal).Select(Make).Where(type.IsInstanceOfType).ToArray();
		}

		static Object Make(string file)
		{
			var ext = Path.GetExtension(file).ToLowerInvariant();
			var bytes = File.ReadAllBytes(file);
			var name = Path.GetFileNameWithoutExtension(file);
			if (_images.Contains(ext)) return new Texture2D { name = name, data = bytes };
			if (_sounds.Contains(ext)) return new AudioClip { name = name };
			return new TextAsset { name = name, bytes = bytes };
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text => new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF');
	}

	public class Texture2D : Object
	{
		internal byte[] data;
		/// <summary>Gives back the bytes the texture was loaded from.</summary>
		public byte[] EncodeToJPG() => data;
	}

	public class AudioClip : Object
	{
	}

	public class Sprite : Object
	{
		public Bounds bounds;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, since nothing really plays here; in Unity it turns
		/// false by itself when a clip that does not loop ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height) { }
	}

	public class CreateAssetMenuAttribute : Attribute
	{
		public string menuName { get; set; }
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { }
	}
}

namespace UnityEngine.Rendering
{
	public enum GraphicsDeviceType
	{
		Null = 4
	}
}
