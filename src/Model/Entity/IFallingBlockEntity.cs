/*
 * A map entity for a falling block. ReplaceBlockToEntity returns the mesh built for a renderer
 * from blockTdl.
 */
using UnityEngine;

namespace Planet.Model.Entity
{
    public interface IFallingBlockEntity : IMapEntity
    {
        Mesh ReplaceBlockToEntity(MeshRenderer meshRenderer, int blockTdl);
    }
}
