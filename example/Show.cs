// The host's part: the screen in words, for the `show` command and the tests.
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Show {
	static object Field(object o, string name) => Scenes.FieldOf(o.GetType(), name).GetValue(o);

	static string Mat(Material m) {
		if (m == null) return "none";
		var s = m.name ?? "material";
		var tex = m.mainTexture;
		if (tex != null) s += " tex=" + tex.name;
		var off = m.GetTextureOffset("_MainTex");
		// The offset is listed only when it is not zero.
		if (off.x != 0 || off.y != 0) s += " offset=" + off;
		return s;
	}

	public static string Screen() {
		var sb = new StringBuilder();
		// The scene's name is found from its index.
		sb.AppendLine($"--- t={Time.time:F2}s scene={Scenes.Index.First(kv => kv.Value == Host.LoadedScene).Key} volume={AudioListener.volume}");
		string run = null, first = null, last = null;
		int count = 0;
		// Neighbouring objects with the same description collapse into one line, "first .. last
		// (count)".
		void Flush() { if (run != null) sb.AppendLine((count > 1 ? $"{first} .. {last} ({count})" : first) + ": " + run); run = null; }
		// Only objects active in the hierarchy are listed.
		foreach (var go in Host.objects.Where(o => o.activeInHierarchy)) {
			var parts = new System.Collections.Generic.List<string>();
			foreach (var c in go.GetComponents<Component>()) {
				switch (c) {
				case Camera cam when cam.enabled:
					parts.Add($"camera at {cam.transform.position} rot {cam.transform.eulerAngles}"); break;
				case Renderer r when r.enabled:
					parts.Add((r is SpriteRenderer ? "sprite" : "renderer") + " " + string.Join(",", r.sharedMaterials.Select(Mat))); break;
				case Image img when img.enabled:
					parts.Add($"image {img.sprite?.name ?? "blank"} alpha={img.color.a:F2}"); break;
				case Text txt when txt.enabled:
					parts.Add($"text \"{txt.text.Replace("\n", "\\n")}\" " + (txt.color.r == 1 && txt.color.g == 1 && txt.color.b == 1 ? $"alpha={txt.color.a:F2}" : "colour " + txt.color)); break;
				// An animator is listed only once it has a state, a parameter or a speed other
				// than 1.
				case Animator an when an.state != "" || an.parameters.Count > 0 || an.speed != 1:
					parts.Add($"animator {an.runtimeAnimatorController?.name} state={an.state} speed={an.speed} "
						+ string.Join(" ", an.parameters.Select(p => p.Key + "=" + p.Value))); break;
				case AudioSource au when au.isPlaying:
					parts.Add("playing " + au.clip.name); break;
				case MeshFilter mf when mf.sharedMesh?.vertexCount > 0:
					parts.Add($"mesh {mf.sharedMesh.vertexCount} vertices, indices per submesh "
						+ string.Join("/", Enumerable.Range(0, mf.sharedMesh.subMeshCount).Select(i => mf.sharedMesh.GetIndices(i).Length))); break;
				case LCVRLens lens when Field(lens, "distortionTexture") is Texture2D map:
					// The refill count leaves out the first apply. One texel, three quarters
					// across and halfway up, is sampled.
					parts.Add($"lens {lens.HMDType} map {map.width}x{map.height} refilled {map.appliedCount - 1} times, texel at 3/4 width {map.GetPixel(map.width * 3 / 4, map.height / 2)}"); break;
				case LCVRTagAction tag:
					parts.Add($"bobbing at y={tag.transform.localPosition.y:F3}"); break;
				case LCVRMarkerBase marker:
					parts.Add(marker.GetType().Name + (marker.enabled ? " on" : " off")); break;
				case LCVRIndicator ind:
					parts.Add($"pointing {ind.transform.localEulerAngles.z:F0} degrees"); break;
				case ParticleSystem ps when ps.enableEmission:
					parts.Add("emitting"); break;
				case PlayerScript p:
					parts.Add($"player at {p.transform.position} score={Field(p, "score")} life={Field(p, "life")} stage={Field(p, "stageNum")}"); break;
				case enemyScript e:
					parts.Add($"enemy{e.enemyNum} at {e.transform.position} rot {e.transform.eulerAngles} mode={e.IjikeMode()}"); break;
				case LCVRHead h:
					parts.Add($"head rot {h.transform.eulerAngles} view={h.ViewMode}"); break;
				}
			}
			if (go.transform is RectTransform rt && (rt.anchoredPosition.x != 0 || rt.anchoredPosition.y != 0)) parts.Add("at " + rt.anchoredPosition);
			if (go.transform.localScale != Vector3.one) parts.Add("scale " + go.transform.localScale);
			// Rotation is added only to objects already described that have a renderer.
			if (parts.Count > 0 && go.GetComponent<Renderer>() != null && Quaternion.Angle(go.transform.localRotation, Quaternion.identity) > 0.01f)
				parts.Add("rot " + go.transform.localEulerAngles);
			// An object with nothing to show is skipped without ending a run.
			if (parts.Count == 0) continue;
			var what = string.Join("; ", parts);
			if (what == run) { last = go.name; count++; continue; }
			Flush();
			run = what; first = last = go.name; count = 1;
		}
		Flush();
		foreach (var (kind, rect, text) in GUI.controls)
			sb.AppendLine($"GUI {kind} {rect} \"{text.Replace("\n", "\\n")}\""
				+ (kind == "Button" ? " tap " + TapPoint(rect) : ""));
		return sb.ToString();
	}

	/// <summary>The centre of an IMGUI control, in the pixels from the bottom left that `tap` takes.</summary>
	public static string TapPoint(Rect r) => $"{r.x + r.width / 2:F0} {UnityEngine.Screen.height - r.y - r.height / 2:F0}";
}
