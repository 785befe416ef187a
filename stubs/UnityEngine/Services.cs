// Stand-in for Unity 4's services (UnityEngine is not available here): Application, Debug, Time,
// PlayerPrefs (a file in persistentDataPath), Input and Screen (set by UnityHost), Texture2D with a
// real PNG encoder, and the Android bridge, which is never reached while isEditor is true.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback logCallback;

		public static string loadedLevelName { get; internal set; }
		public static string persistentDataPath { get; internal set; }
		public static int levelCount { get { return UnityHost.scenes.Count; } }
		/// <summary>True: this is no device.</summary>
		public static bool isEditor { get { return true; } }

		static int Index(string name) { return UnityHost.scenes.FindIndex(s => s.Key == name); }
		public static void LoadLevel(string name) { UnityHost.levelToLoad = Index(name); }
		public static void LoadLevelAdditive(string name) { LoadLevelAdditive(Index(name)); }
		public static void LoadLevelAdditive(int index) { UnityHost.additiveLoads.Add(index); }
		/// <summary>Saves PlayerPrefs to disk first, as Unity does when the application quits.</summary>
		public static void Quit() { PlayerPrefs.Save(); UnityHost.quit = true; }
		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			UnityHost.log.WriteLine(message);
			if (Application.logCallback != null) { Application.logCallback(message + "", "", LogType.Log); }
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float time { get; internal set; }
		public static float deltaTime { get { return 0.02f * timeScale; } }
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
	}

	/// <summary>Strings kept in memory and saved to a file in persistentDataPath, read back on first use.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> prefs;
		static string Path { get { return System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, string> Prefs
		{
			get {
				if (prefs == null) {
					prefs = File.Exists(Path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Path)) : new Dictionary<string, string>();
				}
				return prefs;
			}
		}
		public static string GetString(string key) { return Prefs.TryGetValue(key, out string v) ? v : ""; }
		public static void SetString(string key, string value) { Prefs[key] = value; }
		public static void Save() { File.WriteAllText(Path, JsonSerializer.Serialize(Prefs)); }
	}

	public enum KeyCode { None, A, D, S, W, UpArrow, DownArrow, LeftArrow, RightArrow, Return, Backspace, Escape, Minus, Equals }

	public struct Touch
	{
		public Vector2 position;
		public int fingerId;
	}

	/// <summary>What the host has set; a key or button is down only in the frame after it is pressed.</summary>
	public static class Input
	{
		internal static HashSet<object> keys = new HashSet<object>(), keysDown = new HashSet<object>();
		internal static HashSet<object> buttons = new HashSet<object>(), buttonsDown = new HashSet<object>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Touch[] touches { get; internal set; }

		internal static void Reset()
		{
			keys.Clear(); keysDown.Clear(); buttons.Clear(); buttonsDown.Clear(); axes.Clear();
			touches = new Touch[0];
		}
		internal static void Set(HashSet<object> held, HashSet<object> down, object id, bool value)
		{
			if (value && held.Add(id)) { down.Add(id); }
			if (!value) { held.Remove(id); }
		}

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }
		public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0; }
	}

	public enum TextureFormat { RGB24, ARGB32 }

	/// <summary>Pixels in memory; with no renderer, ReadPixels leaves them blank.</summary>
	public class Texture2D : Texture
	{
		readonly int _width, _height;
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { _width = width; _height = height; }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		/// <summary>A valid PNG: 8-bit RGB rows, zlib-compressed.</summary>
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true)) {
				byte[] row = new byte[1 + _width * 3];
				for (int y = 0; y < _height; y++) { z.Write(row, 0, row.Length); }
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			Chunk(png, "IHDR", BigEndian(_width).Concat(BigEndian(_height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte[] BigEndian(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] body = type.Select(c => (byte)c).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body) {
				crc ^= b;
				for (int k = 0; k < 8; k++) { crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1; }
			}
			s.Write(BigEndian(data.Length), 0, 4);
			s.Write(body, 0, body.Length);
			s.Write(BigEndian((int)~crc), 0, 4);
		}
	}

	/// <summary>The device's Java side; never reached in the editor, so its members do nothing.</summary>
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return default(T); }
		public void Call(string methodName, params object[] args) { }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
