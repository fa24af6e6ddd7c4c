/*
 * A read-only indexer that maps each ToolType to a Mesh.
 */
using Planet.Enums;
using UnityEngine;

namespace Planet.View.Entity
{
    public interface IToolModelFactory
    {
        Mesh this[ToolType type] { get; }
    }
}
