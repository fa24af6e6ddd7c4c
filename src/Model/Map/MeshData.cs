/*
 * Collects vertex, UV, color and per-atlas triangle index data for one mesh and writes it into a
 * Unity Mesh. Callers fill the public lists and get one index list per atlas through GetIndices.
 * They may rotate, translate or swap materials before calling ToMesh. Prepare sorts the atlas
 * entries by type and turns them into parallel material and index arrays, so submesh i is drawn
 * with material i. Every ToMesh call ends in Dispose, which clears all data and raises Disposing,
 * leaving the instance empty.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Tools;
using UnityEngine;

namespace Planet.Model.Map
{
  public class MeshData : IMeshData
  {
    public static readonly IMeshData Empty;
    /// <summary>
    /// One entry per atlas type, each of which becomes one submesh; GetIndices fills it and Clear
    /// empties it.
    /// </summary>
    private readonly IndexedDictionary<AtlasType, MeshData.MaterialIndices> _materialIndices = new IndexedDictionary<AtlasType, MeshData.MaterialIndices>();
    /// <summary>
    /// Built by Prepare from the sorted entries and indexed by submesh; it is null again after
    /// Clear, as is _materialsArray.
    /// </summary>
    private int[][] _indicesArray;
    /// <summary>
    /// Set by Prepare and reset by Clear, so the arrays built by Prepare are reused until the data
    /// is cleared.
    /// </summary>
    private bool _isPrepared;
    private Material[] _materialsArray;
    private bool _isInitialized;

    static MeshData()
    {
      // The shared Empty instance gets capacity 16 and pool index 0; any later Initialize call on
      // it returns early.
      MeshData.Empty = (IMeshData) new MeshData();
      MeshData.Empty.Initialize(16, 0);
    }

    public MeshData()
    {
    }

    public List<Vector3> Vertices { get; private set; }

    public List<Vector2> Uv { get; private set; }

    public List<Vector2> Uv1 { get; private set; }

    public List<Color32> Colors { get; private set; }

    /// <summary>
    /// Runs once per instance, and later calls are ignored even with another size or pool index.
    /// The lists stay null until this runs, so ToMesh, Rotate, Translate and Dispose need it first.
    /// Uv1 gets no preset capacity.
    /// </summary>
    public void Initialize(int size, int poolIndex)
    {
      if (this._isInitialized)
        return;
      this.PoolIndex = poolIndex;
      this.Vertices = new List<Vector3>(size);
      this.Uv = new List<Vector2>(size);
      this.Colors = new List<Color32>(size);
      this.Uv1 = new List<Vector2>();
      this._isInitialized = true;
    }

    public int PoolIndex { get; private set; }

    /// <summary>
    /// Creates the entry for an atlas type on first request and takes that atlas's material at that
    /// moment. Later requests for the same type return the same list, to which callers append
    /// triangle indices.
    /// </summary>
    public List<int> GetIndices(IAtlas atlas)
    {
      if (!this._materialIndices.ContainsKey(atlas.Type))
        this._materialIndices.Add(atlas.Type, new MeshData.MaterialIndices()
        {
          AtlasType = atlas.Type,
          Material = atlas.Material,
          Indices = new List<int>()
        });
      return this._materialIndices[atlas.Type].Indices;
    }

    private void Clear()
    {
      this._isPrepared = false;
      this._indicesArray = (int[][]) null;
      this._materialsArray = (Material[]) null;
      this.Vertices.Clear();
      this.Uv.Clear();
      this.Uv1.Clear();
      this.Colors.Clear();
      this._materialIndices.Clear();
    }

    /// <summary>
    /// With no vertices, the existing geometry is kept and only the colors or the second UV set are
    /// replaced, each only if its count equals mesh.vertexCount. For example, 24 colors on a
    /// 24-vertex mesh are applied, while 20 log a warning, dispose the data and return false. If
    /// vertices, colors and UV1 are all empty, the mesh is cleared; otherwise the mesh is rebuilt
    /// in full.
    /// </summary>
    public bool ToMesh(Mesh mesh, MeshRenderer renderer = null)
    {
      if ((UnityEngine.Object) mesh == (UnityEngine.Object) null)
        mesh = new Mesh();
      if (this.Vertices.Count == 0)
      {
        if (this.Colors.Count > 0)
        {
          if (this.Colors.Count == mesh.vertexCount)
            mesh.SetColors(this.Colors);
          else
          {
            SLogger.LogWarning(SLogger.LogComponents.Map, (Func<string>) (() => string.Format("Mesh is invalid! meshData colors: {0}, mesh vertices: {1}", (object) this.Colors.Count, (object) mesh.vertexCount)), (Exception) null);
            this.Dispose();
            return false;
          }
        }
        if (this.Uv1.Count > 0)
        {
          if (this.Uv1.Count == mesh.vertexCount)
          {
            mesh.SetUVs(1, this.Uv1);
          }
          else
          {
            SLogger.LogWarning(SLogger.LogComponents.Map, (Func<string>) (() => string.Format("Mesh is invalid! meshData Uv1: {0}, mesh vertices: {1}", (object) this.Uv1.Count, (object) mesh.vertexCount)), (Exception) null);
            this.Dispose();
            return false;
          }
        }
        if (this.Colors.Count == 0 && this.Uv1.Count == 0)
          mesh.Clear();
      }
      else
      {
        // Removes the old triangles and submeshes before the new vertex data is set.
        mesh.Clear();
        // Must run before the triangle loop below, which reads _indicesArray in sorted submesh
        // order.
        this.Prepare();
        mesh.SetVertices(this.Vertices);
        mesh.SetColors(this.Colors);
        mesh.SetUVs(0, this.Uv);
        mesh.SetUVs(1, this.Uv1);
        mesh.subMeshCount = this._materialIndices.Count;
        // The renderer gets materials in the same sorted order as the submeshes set below, so
        // submesh i draws with _materialsArray[i].
        if ((UnityEngine.Object) renderer != (UnityEngine.Object) null)
          renderer.sharedMaterials = this._materialsArray;
        for (int submesh = 0; submesh < this._materialIndices.Count; ++submesh)
          mesh.SetTriangles(this._indicesArray[submesh], submesh);
      }
      // The success paths end here, and each failure path above also disposes, so the data is
      // cleared and Disposing is raised after every call.
      this.Dispose();
      return true;
    }

    /// <summary>
    /// ORs every atlas type key together, for example entries A and B give A | B, and no entries
    /// leave None. This runs before ToMesh because ToMesh's Dispose clears the entries.
    /// </summary>
    public bool ToMesh(Mesh mesh, MeshRenderer renderer, out AtlasType atlasType)
    {
      atlasType = AtlasType.None;
      for (int index = 0; index < this._materialIndices.Count; ++index)
        atlasType |= this._materialIndices.Keys[index];
      int num = this.ToMesh(mesh, renderer) ? 1 : 0;
      return num != 0;
    }

    /// <summary>
    /// Rotates about the origin, so Rotate then Translate turns the mesh in place, while Translate
    /// then Rotate also swings the offset.
    /// </summary>
    public void Rotate(Quaternion rotation)
    {
      for (int index = 0; index < this.Vertices.Count; ++index)
        this.Vertices[index] = rotation * this.Vertices[index];
    }

    public void Translate(Vector3 translate)
    {
      for (int index = 0; index < this.Vertices.Count; ++index)
        this.Vertices[index] += translate;
    }

    /// <summary>
    /// Sorting both keys and values by atlas type keeps index i of each on the same entry and gives
    /// a fixed submesh order. The index lists are copied to arrays here, so indices added later go
    /// unseen until Clear resets the flag.
    /// </summary>
    public void Prepare()
    {
      if (this._isPrepared)
        return;
      this._materialsArray = new Material[this._materialIndices.Count];
      this._indicesArray = new int[this._materialIndices.Count][];
      this._materialIndices.Keys.Sort();
      this._materialIndices.Values.Sort((Comparison<MeshData.MaterialIndices>) ((a, b) => a.AtlasType.CompareTo((object) b.AtlasType)));
      for (int index = 0; index < this._materialIndices.Count; ++index)
      {
        this._materialsArray[index] = this._materialIndices.Values[index].Material;
        this._indicesArray[index] = this._materialIndices.Values[index].Indices.ToArray();
      }
      this._isPrepared = true;
    }

    /// <summary>
    /// Raised by Dispose after the data is cleared, with this instance as the argument.
    /// </summary>
    public event Action<IMeshData> Disposing;

    public void Dispose()
    {
      this.Clear();
      this.OnDisposing();
    }

    private void OnDisposing()
    {
      if (this.Disposing == null)
        return;
      this.Disposing((IMeshData) this);
    }

    /// <summary>
    /// Before Prepare, the grayscale material goes into the entry, which Prepare later copies.
    /// After Prepare, it goes straight into the array that ToMesh hands to the renderer.
    /// </summary>
    public void SetGrayscaledMaterials(IAtlasResources atlasResources)
    {
      for (int index = 0; index < this._materialIndices.Count; ++index)
      {
        if (this._isPrepared)
          this._materialsArray[index] = atlasResources.GetGrayscaledMaterialsByAtlasType(this._materialIndices.Keys[index]);
        else
          this._materialIndices.Values[index].Material = atlasResources.GetGrayscaledMaterialsByAtlasType(this._materialIndices.Keys[index]);
      }
    }

    /// <summary>
    /// Atlas types with no entry are ignored; only the stored entry's material changes.
    /// </summary>
    public void ReplaceMaterial(AtlasType atlasType, Material material)
    {
      if (this._materialIndices == null || !this._materialIndices.ContainsKey(atlasType))
        return;
      this._materialIndices[atlasType].Material = material;
    }

    /// <summary>
    /// One submesh: its atlas type, its material and its triangle indices.
    /// </summary>
    private class MaterialIndices
    {
      public AtlasType AtlasType { get; set; }

      public Material Material { get; set; }

      public List<int> Indices { get; set; }
    }
  }
}
