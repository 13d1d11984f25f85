// Stands in for the Unity engine: transforms, cameras, renderers, meshes, materials, textures, shaders and IMGUI.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine.Rendering {
	public enum ReflectionProbeUsage { Off, BlendProbes }
	public enum ShadowCastingMode { Off, On }
}

namespace UnityEngine {
	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get => parentTransform; set => SetParent(value); }
		/// <summary>Keeps the world pose, as the engine does.</summary>
		public void SetParent(Transform p) {
			var pos = position; var rot = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
			position = pos; rotation = rot;
		}
		public Transform GetChild(int i) => children[i];
		public Vector3 position {
			get => parent == null ? localPosition : parent.TransformPoint(localPosition);
			set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
		}
		public Quaternion rotation {
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 TransformPoint(Vector3 p) {
			var local = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parent == null ? local : parent.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			if (parent != null) p = parent.InverseTransformPoint(p);
			var v = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
		public void LookAt(Vector3 point) { if ((point - position).sqrMagnitude > 0) rotation = Quaternion.LookRotation(point - position); }
	}

	public class Camera : Behaviour {
		public static Camera current { get; internal set; }
		public float fieldOfView = 60;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		public Vector3 WorldToScreenPoint(Vector3 p) {
			var v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), aspect = (float)pixelWidth / pixelHeight;
			return new Vector3((v.x / (v.z * t * aspect) * 0.5f + 0.5f) * pixelWidth, (v.y / (v.z * t) * 0.5f + 0.5f) * pixelHeight, v.z);
		}
	}

	public class Light : Behaviour { }

	public class Renderer : Component {
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		public Material sharedMaterial {
			get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
			set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
		}
		/// <summary>
		/// Returns the shared material itself; Unity's material getter first gives the renderer its
		/// own copy.
		/// </summary>
		public Material material { get => sharedMaterial; set => sharedMaterial = value; }
		public Rendering.ReflectionProbeUsage reflectionProbeUsage;
		public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
		public bool receiveShadows = true, useLightProbes = true;
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { public Sprite sprite; }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
	/// <summary>
	/// mesh is the shared mesh itself here, where Unity duplicates a shared mesh for this filter on
	/// first read.
	/// </summary>
	public class MeshFilter : Component { public Mesh sharedMesh; public Mesh mesh { get => sharedMesh; set => sharedMesh = value; } }

	public enum MeshTopology { Triangles = 0, Quads = 2 }
	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		readonly List<(int[] indices, MeshTopology topology)> submeshes = new List<(int[], MeshTopology)>();
		public int subMeshCount {
			get => submeshes.Count;
			set { while (submeshes.Count < value) submeshes.Add((new int[0], MeshTopology.Triangles)); while (submeshes.Count > value) submeshes.RemoveAt(value); }
		}
		public int vertexCount => vertices.Length;
		public void SetIndices(int[] indices, MeshTopology topology, int submesh) {
			// Grows subMeshCount to fit; Unity rejects a submesh index at or above subMeshCount
			// with an error.
			if (subMeshCount <= submesh) subMeshCount = submesh + 1;
			submeshes[submesh] = ((int[])indices.Clone(), topology);
		}
		public void SetTriangles(int[] triangles, int submesh) => SetIndices(triangles, MeshTopology.Triangles, submesh);
		public int[] GetIndices(int submesh) => submeshes[submesh].indices;
		public MeshTopology GetTopology(int submesh) => submeshes[submesh].topology;
		/// <summary>Every submesh's triangles; quads count as two triangles each.</summary>
		public int[] triangles {
			get => submeshes.SelectMany(s => s.topology == MeshTopology.Triangles ? s.indices
				: Enumerable.Range(0, s.indices.Length / 4).SelectMany(q => new[] { 0, 1, 2, 0, 2, 3 }.Select(k => s.indices[q * 4 + k]))).ToArray();
			set { subMeshCount = 1; SetTriangles(value, 0); }
		}
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; submeshes.Clear(); }
	}

	public class Shader : Object {
		/// <summary>The shader whose .shader file beside the program declares that name, else null.</summary>
		public static Shader Find(string name) {
			// Reads .shader files in the program folder; Unity looks the name up among shaders
			// included in the build.
			foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*.shader"))
				if (Regex.Match(File.ReadAllText(file), "Shader\\s+\"([^\"]+)\"").Groups[1].Value == name)
					return new Shader { name = name };
			return null;
		}
	}

	public class Material : Object {
		public Shader shader;
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Color color = Color.white;
		public Material(Shader shader) { this.shader = shader; name = shader?.name; }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public void SetTexture(string property, Texture t) => textures[property] = t;
		public Texture GetTexture(string property) => textures.TryGetValue(property, out var t) ? t : null;
		public void SetTextureOffset(string property, Vector2 offset) => offsets[property] = offset;
		public Vector2 GetTextureOffset(string property) => offsets.TryGetValue(property, out var o) ? o : Vector2.zero;
	}

	public enum TextureWrapMode { Repeat, Clamp }
	public enum FilterMode { Point, Bilinear }
	public class Texture : Object {
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
		public TextureWrapMode wrapMode;
		public FilterMode filterMode = FilterMode.Bilinear;
	}
	public class Texture2D : Texture {
		readonly Color[] pixels;
		public TextureFormat format;
		public int appliedCount;
		/// <summary>
		/// mipmap and linear are ignored: there are no mip levels and no colour-space handling.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipmap = true, bool linear = false) {
			this.width = width; this.height = height; this.format = format;
			pixels = new Color[width * height];
		}
		/// <summary>Both formats hold channels from 0 to 1; RGB24 has no alpha.</summary>
		public void SetPixel(int x, int y, Color c) {
			// Keeps full floats, whereas Unity stores RGB24 and RGBA32 at 8 bits a channel, so its
			// GetPixel returns values in steps of 1/255.
			pixels[y * width + x] = new Color(Mathf.Clamp01(c.r), Mathf.Clamp01(c.g), Mathf.Clamp01(c.b), format == TextureFormat.RGB24 ? 1 : Mathf.Clamp01(c.a));
		}
		/// <summary>
		/// Always clamps out-of-range coordinates and ignores wrapMode; Unity repeats them when
		/// wrapMode is Repeat.
		/// </summary>
		public Color GetPixel(int x, int y) => pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
		/// <summary>
		/// Only counts calls; Unity uploads the pixels to the graphics card.
		/// </summary>
		public void Apply() => appliedCount++;
	}
	public class RenderTexture : Texture { public RenderTexture(int width, int height, int depth = 0) { this.width = width; this.height = height; } }
	public class Sprite : Object {
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture.name };
	}

	/// <summary>There is no renderer: a blit draws nothing.</summary>
	public static class Graphics {
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}
	public static class Gizmos { public static Color color; public static void DrawWireSphere(Vector3 center, float radius) { } }

	public enum TextAnchor { UpperLeft, MiddleCenter }
	public class GUIStyle { public int fontSize; public TextAnchor alignment; }
	public class GUISkin { public GUIStyle button = new GUIStyle(), box = new GUIStyle(); }
	/// <summary>Immediate-mode controls: rects run down from the top left; each control of the frame is kept for reading back.</summary>
	public static class GUI {
		public static GUISkin skin { get; } = new GUISkin();
		public static readonly List<(string kind, Rect rect, string text)> controls = new List<(string, Rect, string)>();
		public static bool Button(Rect r, string text) {
			controls.Add(("Button", r, text));
			return Input.GetMouseButtonUp(0) && r.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}
		public static void Box(Rect r, string text) => controls.Add(("Box", r, text));
	}
}
