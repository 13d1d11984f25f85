// The host's part, as the Unity player does it: builds the named scene, then reads commands from standard input.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program {
	public static int Main(string[] args) {
		// Invariant culture keeps parsed and printed numbers from depending on the machine locale.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		if (args.Length == 0 || !Scenes.Index.ContainsKey(args[0])) {
			Console.Error.WriteLine("usage: example SCENE [--gyro] [--android]   scenes: " + string.Join(", ", Scenes.Index.Keys));
			return 2;
		}
		Commands.Open(args[0], args.Contains("--gyro"), args.Contains("--android"));
		string line;
		// The loop ends on end of input, "quit" or a quit request; a failing command prints its
		// message and the loop continues.
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null) {
			if (line.Trim() == "quit") break;
			try { Commands.Run(line); } catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
		return 0;
	}
}

/// <summary>Input fed frame by frame, and the commands of the example.</summary>
public static class Commands {
	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	public static void Open(string scene, bool gyro = false, bool android = false) {
		// Reset comes first so the gyro and platform settings apply to the new load.
		Host.Reset();
		Host.HasGyroscope = gyro;
		if (android) Application.platform = RuntimePlatform.Android;
		Host.SceneBuilder = Scenes.Build;
		Host.LoadScene(Scenes.Index[scene]);
	}

	/// <summary>
	/// After a quit request, frames are no longer stepped.
	/// </summary>
	static void Frame() { if (!Host.QuitRequested) Host.Step(); }
	static void Touch(float x, float y, TouchPhase phase) {
		// Each call replaces the single touch.
		Input.touches.Clear();
		Input.touches.Add(new Touch { position = new Vector2(x, y), phase = phase });
	}

	public static void Run(string line) {
		// A null separator splits on any whitespace.
		var a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return;
		switch (a[0]) {
		case "wait":
			Host.Run(F(a[1]));
			break;
		case "tap": {
			// Without coordinates, the tap hits the screen centre, (320,180) at 640x360. It takes
			// one pressed frame and one released frame.
			float x = a.Length > 2 ? F(a[1]) : Screen.width / 2f, y = a.Length > 2 ? F(a[2]) : Screen.height / 2f;
			Input.mousePosition = new Vector3(x, y, 0);
			Input.mouseHeld[0] = true; Touch(x, y, TouchPhase.Began); Frame();
			Input.mouseHeld[0] = false; Touch(x, y, TouchPhase.Ended); Frame();
			Input.touches.Clear();
			break;
		}
		case "swipe": {
			float x1 = F(a[1]), x2 = F(a[2]), y = Screen.height / 2f;
			Touch(x1, y, TouchPhase.Began); Frame();
			// Seven frames: Began, five Moved at fifths of the way, then Ended. Going 100 to 600
			// moves through 200, 300, 400, 500 and 600.
			for (int i = 1; i <= 5; i++) { Touch(x1 + (x2 - x1) * i / 5, y, TouchPhase.Moved); Frame(); }
			Touch(x2, y, TouchPhase.Ended); Frame();
			Input.touches.Clear();
			break;
		}
		case "drag": {
			var start = Input.mousePosition;
			float dx = F(a[1]), dy = F(a[2]);
			Input.mouseHeld[0] = true; Frame();
			// Six even steps from the current mouse position while held, one released frame, then
			// the mouse returns to the start.
			for (int i = 1; i <= 6; i++) { Input.mousePosition = start + new Vector3(dx * i / 6, dy * i / 6, 0); Frame(); }
			Input.mouseHeld[0] = false; Frame();
			Input.mousePosition = start;
			break;
		}
		case "key": {
			// Names such as "leftcontrol+leftalt" parse without regard to case, are held together
			// for the given seconds or one frame time, then released.
			var keys = a[1].Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true)).ToList();
			Input.keysHeld.UnionWith(keys);
			Host.Run(a.Length > 2 ? F(a[2]) : Host.FrameTime);
			Input.keysHeld.ExceptWith(keys);
			break;
		}
		case "gyro":
			Input.gyro.attitude = new Quaternion(F(a[1]), F(a[2]), F(a[3]), F(a[4]));
			break;
		case "call":
			// Everything after the member name is joined into one argument.
			var result = Call(a[1], a[2], a[3], a.Length > 4 ? string.Join(" ", a.Skip(4)) : null);
			if (result != null) Console.WriteLine(result);
			break;
		case "show":
			Console.Write(Show.Screen());
			break;
		default:
			Console.WriteLine("unknown command: " + a[0]);
			break;
		}
	}

	/// <summary>A method or property setter of a component, with one argument at most, as a UI button's click calls it.</summary>
	public static object Call(string objectName, string componentName, string member, string arg = null) {
		// Among objects with the same name, an active one is preferred.
		var go = Host.objects.Where(o => o.name == objectName).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault()
			?? throw new ArgumentException("no object " + objectName);
		var comp = go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == componentName)
			?? throw new ArgumentException("no component " + componentName + " on " + objectName);
		const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
		// The match is by name and argument count, 0 or 1; a property setter is tried next.
		var method = comp.GetType().GetMethods(any).FirstOrDefault(m => m.Name == member && m.GetParameters().Length == (arg == null ? 0 : 1))
			?? comp.GetType().GetProperty(member, any)?.GetSetMethod(true)
			?? throw new ArgumentException("no method " + member + " on " + componentName);
		var args = method.GetParameters().Select(p => Convert(arg, p.ParameterType)).ToArray();
		var r = method.Invoke(comp, args);
		// A returned IEnumerator is started as a coroutine on the component rather than printed.
		if (r is IEnumerator e && comp is MonoBehaviour mb) { mb.StartCoroutine(e); return null; }
		return r;
	}

	static object Convert(string arg, Type t) {
		if (t == typeof(string)) return arg;
		if (t == typeof(bool)) return bool.Parse(arg);
		if (t.IsEnum) return Enum.Parse(t, arg, true);
		if (t == typeof(GameObject)) return GameObject.Find(arg);
		// Other types go through a float parse, so "3" becomes int 3.
		return System.Convert.ChangeType(F(arg), t, CultureInfo.InvariantCulture);
	}
}
