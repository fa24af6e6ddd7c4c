using System;
using System.Collections.Generic;
using Planet.Enums;
using UnityEngine;

namespace Planet.View.Entity
{
    /// <summary>
    /// Loads the tool meshes once, one for each tool type, from "Models/Tools/&lt;ToolType&gt;"
    /// (e.g. "Models/Tools/PickAxe", "Models/Tools/BowStepTwo"). Every caller gets the same
    /// mesh for a type; the texture region comes from the material, not from the mesh.
    /// </summary>
    public class ToolModelFactory : IToolModelFactory
    {
        private const string ModelsPath = "Models/Tools/";

        private readonly Dictionary<ToolType, Mesh> _meshes = new Dictionary<ToolType, Mesh>();

        public ToolModelFactory()
        {
            foreach (ToolType type in Enum.GetValues(typeof(ToolType)))
            {
                if (type == ToolType.None)
                {
                    continue;
                }
                _meshes[type] = Resources.Load<Mesh>(ModelsPath + type);
            }
        }

        /// <summary>
        /// ToolType.None has no mesh and gives null, which leaves a filter empty.
        /// </summary>
        public Mesh this[ToolType type]
        {
            get
            {
                Mesh mesh;
                _meshes.TryGetValue(type, out mesh);
                return mesh;
            }
        }
    }
}
