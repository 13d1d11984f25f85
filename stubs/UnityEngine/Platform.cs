// Stands in for the Unity engine: time, input, screen, device, application, saved settings and the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float deltaTime => Host.FrameTime;
	}

	public enum KeyCode {
		None, Backspace, Tab, Return, Escape, Space, Home, End,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt
	}
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}
	public class Gyroscope {
		public bool enabled;
		public Quaternion attitude = Quaternion.identity;
	}

	/// <summary>What the host program set for this frame; the Down and Up states come from the frame before.</summary>
	public static class Input {
		public static Vector3 mousePosition { get; set; }
		public static readonly bool[] mouseHeld = new bool[3];
		static readonly bool[] mouseBefore = new bool[3];
		public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysBefore = new HashSet<KeyCode>();
		public static readonly List<Touch> touches = new List<Touch>();
		public static Gyroscope gyro { get; } = new Gyroscope();

		public static bool GetMouseButton(int b) => mouseHeld[b];
		public static bool GetMouseButtonDown(int b) => mouseHeld[b] && !mouseBefore[b];
		public static bool GetMouseButtonUp(int b) => !mouseHeld[b] && mouseBefore[b];
		public static bool GetKey(KeyCode k) => keysHeld.Contains(k);
		public static bool GetKeyDown(KeyCode k) => keysHeld.Contains(k) && !keysBefore.Contains(k);
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int i) => touches[i];

		internal static void EndFrame() {
			Array.Copy(mouseHeld, mouseBefore, 3);
			keysBefore.Clear(); keysBefore.UnionWith(keysHeld);
		}
		internal static void Clear() {
			Array.Clear(mouseHeld); Array.Clear(mouseBefore); keysHeld.Clear(); keysBefore.Clear(); touches.Clear();
			mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
			gyro.enabled = false; gyro.attitude = Quaternion.identity;
		}
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
	public static class Screen {
		/// <summary>
		/// These stay at 1280 by 720 unless code assigns the fields; Unity's read-only properties
		/// report the real screen size.
		/// </summary>
		public static int width = 1280, height = 720;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
	/// <summary>This machine's real figures; a gyroscope only when the host program gives the device one.</summary>
	public static class SystemInfo {
		public static string deviceModel => Environment.MachineName + " (" + System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture + ")";
		public static string deviceName => Environment.MachineName;
		public static DeviceType deviceType => Application.platform == RuntimePlatform.Android ? DeviceType.Handheld : DeviceType.Desktop;
		public static string operatingSystem => System.Runtime.InteropServices.RuntimeInformation.OSDescription;
		public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
		/// <summary>
		/// These are fixed answers: no graphics memory, no accelerometer, no vibration and every
		/// texture format supported, where Unity asks the device.
		/// </summary>
		public static int graphicsMemorySize => 0;
		public static bool supportsGyroscope => Host.HasGyroscope;
		public static bool supportsAccelerometer => false;
		public static bool supportsVibration => false;
		public static bool SupportsTextureFormat(TextureFormat format) => true;
	}

	public enum RuntimePlatform { LinuxPlayer = 13, Android = 11 }
	public class AsyncOperation : YieldInstruction {
		internal int scene;
		internal float requestedAt;
		public bool allowSceneActivation = true;
		public bool isDone { get; internal set; }
	}
	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool isEditor => false;
		public static void LoadLevel(int index) => Host.RequestScene(index);
		public static AsyncOperation LoadLevelAsync(int index) {
			var op = new AsyncOperation { scene = index, requestedAt = Time.time };
			Host.operations.Add(op);
			return op;
		}
		/// <summary>
		/// Only writes the address to the host log; Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) => Host.Print("OpenURL " + url);
		/// <summary>
		/// Only logs and sets Host.QuitRequested; Unity shuts the player down.
		/// </summary>
		public static void Quit() { Host.Print("Application.Quit"); Host.QuitRequested = true; }
	}

	/// <summary>Kept in the file named by PLAYERPREFS, else playerprefs.txt in the working folder, one key=value a line.</summary>
	public static class PlayerPrefs {
		static string loadedFrom;
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS") is string p && p != "" ? p : "playerprefs.txt";
		static void Load() {
			if (loadedFrom == Path) return;
			loadedFrom = Path;
			values.Clear();
			if (File.Exists(Path))
				foreach (var line in File.ReadAllLines(Path))
					if (line.Split('=') is var kv && kv.Length == 2 && int.TryParse(kv[1], out int v)) values[kv[0]] = v;
		}
		public static int GetInt(string key, int defaultValue = 0) { Load(); return values.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Load(); values[key] = value; }
		public static void Save() { Load(); File.WriteAllLines(Path, values.Select(kv => kv.Key + "=" + kv.Value)); }
	}

	public static class Debug {
		/// <summary>
		/// Unity logs a null message as the text "Null", whereas here Host.Print is handed null.
		/// </summary>
		public static void Log(object message) => Host.Print(message?.ToString());
		public static void LogWarning(object message) => Host.Print("Warning: " + message);
	}
}
