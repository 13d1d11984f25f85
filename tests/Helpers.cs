/*
 * Base for the scene tests. Each Open writes a fresh temporary PlayerPrefs file from the given
 * text, points PLAYERPREFS at it, resets three selectLenzScript statics and opens the scene
 * through Commands. The helpers then find objects by name in Host.objects and read or write
 * private fields by reflection through Scenes.FieldOf. Tests run one at a time because all of this
 * is static state.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Opens a scene of the example with its own PlayerPrefs file, and reads the scene back.</summary>
public abstract class SceneTest {
	protected static void Open(string scene, string prefs = "", string flags = "") {
		var path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
		// Spaces split the pairs, so "A=1 B=2" becomes two key=value lines.
		File.WriteAllText(path, prefs.Replace(' ', '\n'));
		Environment.SetEnvironmentVariable("PLAYERPREFS", path);
		foreach (var (name, value) in new[] { ("twoLenz", true), ("firstPlay", true), ("isMute", false) }) SetStatic<selectLenzScript>(name, value);
		Commands.Open(scene, flags.Contains("gyro"), flags.Contains("android"));
	}
	protected static void Do(string commands) { foreach (var c in commands.Split(';')) Commands.Run(c.Trim()); }
	protected static void Wait(float seconds) => Host.Run(seconds);
	protected static GameObject Obj(string name) => Host.objects.First(o => o.name == name);
	protected static T Get<T>(string name) => Obj(name).GetComponent<T>();
	protected static object Field(object o, string name) => Scenes.FieldOf(o.GetType(), name).GetValue(o);
	protected static void SetField(object o, string name, object value) => Scenes.FieldOf(o.GetType(), name).SetValue(o, value);
	protected static void SetStatic<T>(string name, object value) => Scenes.FieldOf(typeof(T), name).SetValue(null, value);
	protected static void ClearDots() { foreach (var o in Host.objects.ToArray()) if (o.tag == "dot" || o.tag == "bigdot") o.SetActive(false); }
	/// <summary>
	/// An object counts as shown only when it is active in the hierarchy and has at least one
	/// enabled Graphic or Renderer.
	/// </summary>
	protected static bool Shown(string name) => Obj(name).activeInHierarchy
		&& Obj(name).GetComponents<Component>().Any(c => c is UnityEngine.UI.Graphic g ? g.enabled : c is Renderer r && r.enabled);
	protected static void NoErrors() => Assert.Empty(Host.Errors);
}
