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
		foreach (var (name, value) in new[] { ("twoLenz", true), ("firstPlay", true), ("isMute", false) }) SetStatic<selectLenzScript>(name, value);
		Commands.Open(scene, flags.Contains("gyro"), flags.Contains("android"));
	}
	protected static void Do(string commands) { foreach (var c in commands.Split(';')) Commands.Run(c.Trim()); }
	protected static void Wait(float seconds) => Host.Run(seconds);
	protected static GameObject Obj(string name) => Host.objects.First(o => o.name == name);
	protected static T Get<T>(string name) => Obj(name).GetComponent<T>();
	/// <summary>A field of the object's type or its bases, private ones included.</summary>
	static FieldInfo Find(Type type, string name) {
		for (var t = type; t != null; t = t.BaseType)
			if (t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is FieldInfo f) return f;
		throw new ArgumentException(name);
	}
	protected static object Field(object o, string name) => Find(o.GetType(), name).GetValue(o);
	protected static void SetField(object o, string name, object value) => Find(o.GetType(), name).SetValue(o, value);
	protected static void SetStatic<T>(string name, object value) => Find(typeof(T), name).SetValue(null, value);
	protected static bool Shown(string name) => Obj(name).activeInHierarchy
		&& Obj(name).GetComponents<Component>().Any(c => c is UnityEngine.UI.Graphic g ? g.enabled : c is Renderer r && r.enabled);
	protected static void NoErrors() => Assert.Empty(Host.Errors);
}
