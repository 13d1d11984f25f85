/*
 * Draws a gaze marker as one mesh with two submeshes: submesh 0 is the base sprite's quad, and
 * submesh 1 is a gauge sprite filled by the normalized gaze time. The mesh is created in OnEnable
 * and handed to the MeshFilter. On every render it is cleared and rebuilt after the base class has
 * run its gaze test, so billboarded corners follow whichever camera is drawing. Start or Reset
 * builds two materials, base then gauge, in submesh order, and OnDestroy frees the mesh and the
 * materials.
 */
using System;
using UnityEngine;

public class LCVRMarkerUI : LCVRMarkerBase {
    private Mesh mesh;
    private enum TYPE {
        LINEAR,
        CIRCLE,
    }
    [SerializeField]
    private Sprite baseSprite;
    [SerializeField]
    private Sprite gaugeSprite;
    private Material[] materials;
    [Range(-180.0f, +180.0f)]
    [SerializeField]
    private float baseSpriteRotationZ;
    [SerializeField]
    private bool baseSpriteReverseU;
    [SerializeField]
    private bool baseSpriteReverseV;
    [SerializeField]
    private TYPE type = TYPE.CIRCLE;
    [SerializeField]
    private bool billboard = true;
    [SerializeField]
    private bool enableZTest = true;
    /// <summary>
    /// The gauge fills from left to right. Vertices 0 to 3 hold the base quad and 4 to 7 hold the
    /// gauge quad, each in SquareMesh corner order: top-left, top-right, bottom-left, bottom-right.
    /// </summary>
    private void updateMesh_Linear() {
        var positions = billboard ? LCVRSprite.SquareMesh.ComputeBillboardVertices(this.transform) : LCVRSprite.SquareMesh.Vertices;
        // The base gets its own rotated corners only when billboarding. Otherwise it shares the
        // gauge's corners, and the rotation setting has no effect.
        var basePositions = billboard && baseSpriteRotationZ != 0.0f ? LCVRSprite.SquareMesh.ComputeBillboardVertices(this.transform, baseSpriteRotationZ) : positions;
        var baseUVs = LCVRSprite.SquareMesh.ComputeUVs(baseSprite, baseSpriteReverseU, baseSpriteReverseV);
        var gaugeUVs = LCVRSprite.SquareMesh.ComputeUVs(gaugeSprite, false, false);
        var indices = LCVRSprite.SquareMesh.Indices;
        var vertices = new Vector3[8] {
            basePositions[0],
            basePositions[1],
            basePositions[2],
            basePositions[3],
            positions[0],
            positions[1],
            positions[2],
            positions[3],
        };
        var uvs = new Vector2[8] {
            baseUVs[0],
            baseUVs[1],
            baseUVs[2],
            baseUVs[3],
            gaugeUVs[0],
            gaugeUVs[1],
            gaugeUVs[2],
            gaugeUVs[3],
        };
        // The gauge reuses the square's quad loop, offset by 4 to address its own vertices.
        var gaugeIndices = new int[] {
            4 + indices[0],
            4 + indices[1],
            4 + indices[2],
            4 + indices[3],
        };
        var t = NormalizedElapsedTime;
        // The right-hand corners slide from the left edge toward the right with t, and their UVs
        // slide the same way, so the gauge sprite is cut off rather than squeezed. Example: t =
        // 0.5 puts vertex 5 halfway along the top edge and shows the left half of the texture.
        vertices[5 /* 4+1 */] = Vector3.Lerp(positions[0], positions[1], t);
        vertices[7 /* 4+3 */] = Vector3.Lerp(positions[2], positions[3], t);
        uvs[5 /* 4+1 */] = Vector2.Lerp(gaugeUVs[0], gaugeUVs[1], t);
        uvs[7 /* 4+3 */] = Vector2.Lerp(gaugeUVs[2], gaugeUVs[3], t);
        mesh.subMeshCount = 2;
        mesh.vertices = vertices;
        mesh.uv = uvs;
        mesh.SetIndices(indices, MeshTopology.Quads, 0);
        mesh.SetIndices(gaugeIndices, MeshTopology.Quads, 1);
    }
    /// <summary>
    /// The gauge fills as a sweep around the square's centre: it starts at the top edge's midpoint,
    /// passes the top-right corner, runs down the right side, along the bottom and up the left
    /// side.
    /// </summary>
    private void updateMesh_Circle() {
        var positions = billboard ? LCVRSprite.SquareMesh.ComputeBillboardVertices(this.transform) : LCVRSprite.SquareMesh.Vertices;
        var basePositions = billboard && baseSpriteRotationZ != 0.0f ? LCVRSprite.SquareMesh.ComputeBillboardVertices(this.transform, baseSpriteRotationZ) : positions;
        var baseUVs = LCVRSprite.SquareMesh.ComputeUVs(baseSprite, baseSpriteReverseU, baseSpriteReverseV);
        var gaugeUVs = LCVRSprite.SquareMesh.ComputeUVs(gaugeSprite, false, false);
        var t = NormalizedElapsedTime;
        // Vertex 0 is the centre, and 1 to 6 walk the rim: top midpoint, top-right, bottom-right,
        // bottom-left, top-left and the top midpoint again. Vertices 7 to 10 are the base quad,
        // already in quad-loop order.
        var vertices = new Vector3[] {
            Vector3.Lerp(positions[0], positions[3], 0.5f),
            Vector3.Lerp(positions[0], positions[1], 0.5f),
            positions[1],
            positions[3],
            positions[2],
            positions[0],
            Vector3.Lerp(positions[0], positions[1], 0.5f),
            basePositions[0],
            basePositions[1],
            basePositions[3],
            basePositions[2],
        };
        var uvs = new Vector2[] {
            Vector2.Lerp(gaugeUVs[0], gaugeUVs[3], 0.5f),
            Vector2.Lerp(gaugeUVs[0], gaugeUVs[1], 0.5f),
            gaugeUVs[1],
            gaugeUVs[3],
            gaugeUVs[2],
            gaugeUVs[0],
            Vector2.Lerp(gaugeUVs[0], gaugeUVs[1], 0.5f),
            baseUVs[0],
            baseUVs[1],
            baseUVs[3],
            baseUVs[2],
        };
        // This is a fan of five triangles around the centre. The first and last each cover an
        // eighth of the turn and the middle three a quarter each, so t is split into eighths with
        // one branch per eighth.
        var indices = new int[] {
            0, 1, 2,
            0, 2, 3,
            0, 3, 4,
            0, 4, 5,
            0, 5, 6,
        };
        // If t reaches 1.0, none of the branches below run, indexCount keeps the full length, and
        // the full square is drawn.
        var indexCount = indices.Length;
        // The angle within the current eighth-turn is mapped onto a square edge with tan, so the
        // fan edge sweeps at a constant angle rate. Example: t = 0.0625 gives tan(pi/4) * 0.5 =
        // 0.5, which becomes 1.0 after the +0.5 offset, so the point sits exactly at the corner.
        // In an eighth that starts at a corner the point lies 0.5 - tan(pi/4 - angle) * 0.5 from it.
        var angle = Mathf.PI * 2 * (t % 0.125f);
        // Example: t = 0.0625 gives an angle of pi/8, tan 0.414 and t2 0.207, which becomes 0.707
        // along the top edge after the offset below. At t = 0.125 the corner formula gives 0.5 -
        // tan(pi/4) * 0.5 = 0, the top-right corner.
        var t2 = (t % 0.25f) < 0.125f ? Mathf.Tan(angle) * 0.5f : 0.5f - Mathf.Tan(Mathf.PI / 4 - angle) * 0.5f;
        // In the eighths that start at an edge midpoint 0.5 is added. Those that start at a corner
        // need no offset.
        if (t < 0.125f) {
            t2 += 0.5f;
            // The moving rim vertex becomes the end of the last visible triangle, and indexCount
            // keeps only the triangles up to it. Later rim vertices stay in place but are not
            // drawn.
            vertices[2] = Vector3.Lerp(positions[0], positions[1], t2);
            uvs[2] = Vector2.Lerp(gaugeUVs[0], gaugeUVs[1], t2);
            indexCount = 3;
        }
        else if (t < 0.25f) {
            // In the second eighth, vertex 3 moves down the right edge from the top-right corner,
            // while triangle 0-1-2 stays whole.
            vertices[3] = Vector3.Lerp(positions[1], positions[3], t2);
            uvs[3] = Vector2.Lerp(gaugeUVs[1], gaugeUVs[3], t2);
            indexCount = 6;
        }
        else if (t < (0.25f + 0.125f)) {
            t2 += 0.5f;
            vertices[3] = Vector3.Lerp(positions[1], positions[3], t2);
            uvs[3] = Vector2.Lerp(gaugeUVs[1], gaugeUVs[3], t2);
            indexCount = 6;
        }
        else if (t < 0.5f) {
            vertices[4] = Vector3.Lerp(positions[3], positions[2], t2);
            uvs[4] = Vector2.Lerp(gaugeUVs[3], gaugeUVs[2], t2);
            indexCount = 9;
        }
        else if (t < (0.5f + 0.125f)) {
            t2 += 0.5f;
            vertices[4] = Vector3.Lerp(positions[3], positions[2], t2);
            uvs[4] = Vector2.Lerp(gaugeUVs[3], gaugeUVs[2], t2);
            indexCount = 9;
        }
        else if (t < (0.5f + 0.25f)) {
            vertices[5] = Vector3.Lerp(positions[2], positions[0], t2);
            uvs[5] = Vector2.Lerp(gaugeUVs[2], gaugeUVs[0], t2);
            indexCount = 12;
        }
        else if (t < (0.25f + 0.5f + 0.125f)) {
            t2 += 0.5f;
            vertices[5] = Vector3.Lerp(positions[2], positions[0], t2);
            uvs[5] = Vector2.Lerp(gaugeUVs[2], gaugeUVs[0], t2);
            indexCount = 12;
        }
        else if (t < 1.0f) {
            vertices[6] = Vector3.Lerp(positions[0], positions[1], t2);
            uvs[6] = Vector2.Lerp(gaugeUVs[0], gaugeUVs[1], t2);
            indexCount = 15;
        }
        var gaugeIndices = new int[indexCount];
        // BlockCopy counts bytes, hence the sizeof(int) factor. Example: an indexCount of 6 copies
        // 24 bytes.
        Buffer.BlockCopy(indices, 0, gaugeIndices, 0, indexCount * sizeof(int));

        mesh.subMeshCount = 2;
        mesh.vertices = vertices;
        mesh.uv = uvs;
        // The base quad uses Quads topology and the gauge fan uses triangles. They sit in separate
        // submeshes, so each gets its own material.
        mesh.SetIndices(new int[] { 7, 8, 9, 10 }, MeshTopology.Quads, 0);
        mesh.SetTriangles(gaugeIndices, 1);
    }
    protected override void OnWillRenderObject() {
        base.OnWillRenderObject();
        mesh.Clear();
        var camera = Camera.current;
        if (camera != null && camera.transform != null) {
            switch (this.type) {
                case TYPE.LINEAR:
                    updateMesh_Linear();
                    break;
                case TYPE.CIRCLE:
                    updateMesh_Circle();
                    break;
            }
        }
    }
    private void OnEnable() {
        if (mesh == null) {
            mesh = new Mesh();
            mesh.name = "LCVRSprite";
            // The mesh is hidden and not saved with the scene, so OnDestroy has to free it
            // explicitly.
            mesh.hideFlags = HideFlags.HideAndDontSave;
            var meshFilter = this.GetComponent<MeshFilter>();
            meshFilter.sharedMesh = mesh;
        }
    }
    private void OnDisable() {
        if (mesh != null) {
            mesh.Clear();
        }
    }
    private void OnDestroy() {
        // Destroy cannot be used in edit mode, so the editor path uses DestroyImmediate. The empty
        // array covers materials that were never created.
        if (Application.isEditor) {
            GameObject.DestroyImmediate(mesh);
            foreach (var material in materials ?? new Material[0]) GameObject.DestroyImmediate(material);
        }
        else {
            GameObject.Destroy(mesh);
            foreach (var material in materials ?? new Material[0]) GameObject.Destroy(material);
        }
    }
    private void doStart() {
        var meshRenderer = this.GetComponent<MeshRenderer>();
        meshRenderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
        meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        meshRenderer.receiveShadows = false;
        meshRenderer.useLightProbes = false;
        // Materials are made only once. A later Reset or Start keeps the existing ones even if the
        // sprites or the z-test setting have changed.
        if (this.materials == null) {
            var shadername = LCVRSprite.GetShaderName(enableZTest);
            var shader = Shader.Find(shadername);
            if (shader != null) {
                materials = new Material[2];
                for (int i = 0; i < 2; ++i) {
                    var material = materials[i] = new Material(shader);
                    var sprite = i == 0 ? baseSprite : gaugeSprite;
                    if (sprite != null) {
                        material.SetTexture("_MainTex", sprite.texture);
                    }
                    else {
                        // A missing sprite gives white with zero alpha instead of a texture.
                        var color = Color.white;
                        color.a = 0.0f;
                        material.color = color;
                    }
                }
                meshRenderer.sharedMaterials = materials;
            }
        }
    }
    /// <summary>
    /// Reset runs in the editor when the component is added or reset, so the materials exist before
    /// play.
    /// </summary>
    private void Reset() {
        this.doStart();
    }
    private void OnValidate() {
    }
    protected override void Update() {
        base.Update();
    }
    protected override void Start() {
        base.Start();
        this.doStart();
    }
    protected override void Awake() {
        base.Awake();
    }
}
