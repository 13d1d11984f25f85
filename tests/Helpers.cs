using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Opens a scene of the example with its own PlayerPrefs file, and reads the scene back.</summary>
public abstract class SceneTest {
	protected static void Open(string scene, string prefs = "", string flags = "") {
		var path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
		File.WriteAllText(path, prefs.Replace(' ', '\n'));
		Environment.SetEnvironmentVariable("PLAYERPREFS", path);
		foreach (var (name, value) in new[] { ("twoLenz", true), ("firstPlay", true), ("isMute", false) })
			typeof(selectLenzScript).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
		Commands.Open(scene, flags.Contains("gyro"), flags.Contains("android"));
	}
	protected static void Do(string commands) { foreach (var c in commands.Split(';')) Commands.Run(c.Trim()); }
	protected static void Wait(float seconds) => Host.Run(seconds);
	protected static GameObject Obj(string name) => Host.objects.First(o => o.name == name);
	protected static T Get<T>(string name) => Obj(name).GetComponent<T>();
	protected static object Field(object o, string name) {
		for (var t = o.GetType(); t != null; t = t.BaseType) {
			var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) return f.GetValue(o);
		}
		throw new ArgumentException(name);
	}
	protected static void SetField(object o, string name, object value) {
		for (var t = o.GetType(); t != null; t = t.BaseType) {
			var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) { f.SetValue(o, value); return; }
		}
		throw new ArgumentException(name);
	}
	protected static bool Shown(string name) => Obj(name).activeInHierarchy && Obj(name).GetComponents<Behaviour>().Concat<object>(Obj(name).GetComponents<Renderer>())
		.Any(c => c is UnityEngine.UI.Graphic g ? g.enabled : c is Renderer r && r.enabled);
	protected static void NoErrors() => Assert.Empty(Host.Errors);
}
