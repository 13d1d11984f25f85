/*
 * Renders one sprite as a unit-square quad that is rebuilt at each camera render, facing
 * Camera.current when billboard is on. The nested SquareMesh helpers, also used by LCVRMarkerUI,
 * supply corners, UVs and quad indices in one shared order (top-left, top-right, bottom-left,
 * bottom-right). Their indices loop around the rim, as the Quads topology needs. The mesh is
 * created in OnEnable and freed in OnDestroy, and the material is created once in Start or Reset
 * from a shader chosen by the z-test flag.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class LCVRSprite : MonoBehaviour {
    private Mesh mesh;
    [SerializeField]
    private Sprite sprite;
    private Material material;
    [Range(-180.0f, +180.0f)]
    [SerializeField]
    private float rotationZ;
    [SerializeField]
    private bool reverseU;
    [SerializeField]
    private bool reverseV;
    [SerializeField]
    private bool billboard = true;
    [SerializeField]
    private bool enableZTest = true;
    private void updateMesh() {
        // Here the rotation applies only when billboarding. The flat quad lies in the local XY
        // plane.
        var positions = this.billboard ? LCVRSprite.SquareMesh.ComputeBillboardVertices(this.transform, this.rotationZ) : LCVRSprite.SquareMesh.Vertices;
        var uvs = LCVRSprite.SquareMesh.ComputeUVs(this.sprite, this.reverseU, this.reverseV);
        var indices = LCVRSprite.SquareMesh.Indices;
        this.mesh.vertices = positions;
        this.mesh.uv = uvs;
        this.mesh.SetIndices(indices, MeshTopology.Quads, 0);
    }
    private void OnWillRenderObject() {
        this.mesh.Clear();
        var camera = Camera.current;
        if (camera != null && camera.transform != null) {
            this.updateMesh();
        }
    }
    private void OnEnable() {
        // The mesh survives disable and enable cycles, since OnDisable only clears its contents.
        if (this.mesh == null) {
            this.mesh = new Mesh();
            this.mesh.name = "LCVRSprite";
            this.mesh.hideFlags = HideFlags.HideAndDontSave;
            var meshFilter = this.GetComponent<MeshFilter>();
            meshFilter.sharedMesh = this.mesh;
        }
    }
    private void OnDisable() {
        if (mesh != null) {
            mesh.Clear();
        }
    }
    private void OnDestroy() {
        if (Application.isEditor) {
            GameObject.DestroyImmediate(this.mesh);
            GameObject.DestroyImmediate(this.material);
        }
        else {
            GameObject.Destroy(this.mesh);
            GameObject.Destroy(this.material);
        }
    }
    /// <summary>
    /// Shared with the marker, so both pick the same shader for a given z-test setting.
    /// </summary>
    public static string GetShaderName(bool zTest) {
        var shadername = "LCVRKit/LCVRSprite";
        if (!zTest) {
            shadername += "WithoutZTest";
        }
        return shadername;
    }
    private void doStart() {
        var meshRenderer = this.GetComponent<MeshRenderer>();
        meshRenderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
        meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        meshRenderer.receiveShadows = false;
        meshRenderer.useLightProbes = false;
        // If the shader is not found, the renderer keeps its current materials and no material is
        // owned here.
        if (this.material == null) {
            var shadername = LCVRSprite.GetShaderName(enableZTest);
            var shader = Shader.Find(shadername);
            if (shader != null) {
                var material = this.material = new Material(shader);
                if (this.sprite != null) {
                    material.SetTexture("_MainTex", this.sprite.texture);
                }
                else {
                    var color = Color.white;
                    color.a = 0.0f;
                    material.color = color;
                }
                meshRenderer.sharedMaterial = material;
            }
        }
    }
    private void Reset() {
        this.doStart();
    }
    private void OnValidate() {
    }
    private void Start() {
        this.doStart();
    }
    private void Awake() {
    }
    public static class SquareMesh {
        /// <summary>
        /// Converts the sprite's pixel rect into normalized texture coordinates. Example: a 64 by
        /// 64 rect at (64, 0) in a 256 by 128 texture gives (0.25, 0, 0.25, 0.5).
        /// </summary>
        private static Rect uvRect(Sprite sprite) {
            var uvRect = new Rect(0, 0, 1, 1);
            if (sprite != null) {
                var textureWidth = sprite.texture.width;
                var textureHeight = sprite.texture.height;
                var rect = sprite.rect;
                uvRect = new Rect(
                    rect.x / textureWidth, rect.y / textureHeight,
                    rect.width / textureWidth, rect.height / textureHeight);
            }
            else {
                uvRect = new Rect(0, 0, 1, 1);
            }
            return uvRect;
        }
        private static Vector3[] computeBillboardVertices(Transform transform, float rotationZ) {
            // This needs a current camera, and both callers check for one first. The camera's axes
            // are brought into the object's local space, and since InverseTransformDirection
            // ignores scale, the object's scale still sizes the quad when it is drawn.
            var target = Camera.current.transform;
            var direction = transform.InverseTransformDirection(target.forward);
            var right = transform.InverseTransformDirection(target.right);
            var up = transform.InverseTransformDirection(target.up);
            if (rotationZ != 0.0f) {
                // The axis is the camera's forward in local space, like right and up.
                var rotation = Quaternion.AngleAxis(rotationZ, direction);
                right = rotation * right;
                up = rotation * up;
            }
            // Half a unit along each axis gives a unit square centred on the object, in the same
            // corner order as Vertices.
            return new[] {
                (-right + +up) * 0.5f,
                (+right + +up) * 0.5f,
                (-right + -up) * 0.5f,
                (+right + -up) * 0.5f,
            };
        }
        private static Vector2[] computeUVs(Sprite sprite, bool reverseU, bool reverseV) {
            var uvRect = LCVRSprite.SquareMesh.uvRect(sprite);
            // Each reverse flag swaps the minimum and maximum, mirroring the sprite along that
            // axis.
            var xMin = !reverseU ? uvRect.xMin : uvRect.xMax;
            var xMax = !reverseU ? uvRect.xMax : uvRect.xMin;
            var yMin = !reverseV ? uvRect.yMin : uvRect.yMax;
            var yMax = !reverseV ? uvRect.yMax : uvRect.yMin;
            // Texture v grows upward, so the top corners take yMax.
            return new[] {
                new Vector2(xMin, yMax),
                new Vector2(xMax, yMax),
                new Vector2(xMin, yMin),
                new Vector2(xMax, yMin),
            };
        }
        public static Vector3[] Vertices {
            get {
                // A new array is built on each call, so callers may change the result without
                // affecting others.
                return new[] {
                    new Vector3(-0.5f, +0.5f, 0.0f),
                    new Vector3(+0.5f, +0.5f, 0.0f),
                    new Vector3(-0.5f, -0.5f, 0.0f),
                    new Vector3(+0.5f, -0.5f, 0.0f),
                };
            }
        }
        public static Vector3[] ComputeBillboardVertices(Transform transform, float rotationZ = 0.0f) {
            return computeBillboardVertices(transform, rotationZ);
        }
        public static Vector2[] ComputeUVs(Sprite sprite, bool reverseU = false, bool reverseV = false) {
            return computeUVs(sprite, reverseU, reverseV);
        }
        public static int[] Indices {
            get {
                // The order top-left, top-right, bottom-right, bottom-left forms one loop around
                // the rim as a single quad.
                return new[] {
                    0, 1, 3, 2,
                };
            }
        }
    }
}
