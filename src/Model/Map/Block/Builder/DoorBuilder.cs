/*
 * Builds the mesh and per-face light for one half of a door, drawn as a slab 0.125 deep that is
 * turned and shifted according to state bits. Build walks the six faces allowed by the block's
 * face mask. For each face it appends geometry through BuildFace unless only light is wanted. It
 * then picks the cell to sample light from by rotating the face direction with the same door
 * state. Both steps take corners from the Vertices table, so the slab shape is defined in one
 * place.
 */
namespace Planet.Model.Map.Block.Builder
{
    using System.Collections.Generic;
    using System.Linq;
    using Enums;
    using Model.Atlas;
    using Model.Map.Block.Data;
    using Model.Options;
    using Service.Environment;
    using Service.Map;
    using Tools;
    using Tools.Map;
    using UnityEngine;

    public class DoorBuilder : BlockBuilder, IDoorBuilder
    {
        /// <summary>
        /// Slab template in block-local units: x and y span the full cell, z spans 0 to 0.125.
        /// BuildFace picks a row by the integer value of the CubeFace, so the row order must follow
        /// that enum. Each row is one quad of four corners.
        /// </summary>
        private readonly Vector3[][] _vertices = {
            // front
            new Vector3[] { 
                new Vector3(0f, 0f, 0.125f),
                new Vector3(0f, 1f, 0.125f),
                new Vector3(1f, 1f, 0.125f),
                new Vector3(1f, 0f, 0.125f)
            },
            // back
            new Vector3[] { 
                new Vector3(1f, 0f, 0),
                new Vector3(1f, 1f, 0),
                new Vector3(0f, 1f, 0),
                new Vector3(0f, 0f, 0),
            },
            // right
            new Vector3[] { 
                new Vector3(1, 0f, 0.125f),
                new Vector3(1, 1f, 0.125f),
                new Vector3(1, 1f, 0),
                new Vector3(1, 0f, 0),
            },
            // left
            new Vector3[] { 
                new Vector3(0f, 0f, 0),
                new Vector3(0f, 1f, 0),
                new Vector3(0f, 1f, 0.125f),
                new Vector3(0f, 0f, 0.125f)
            },
            // top
            new Vector3[] { 
                new Vector3(1f, 1f, 0),
                new Vector3(1f, 1f, 0.125f),
                new Vector3(0f, 1f, 0.125f),
                new Vector3(0f, 1f, 0)
            },
            // bottom
            new Vector3[] { 
                new Vector3(0f, 0f, 0),
                new Vector3(0f, 0f, 0.125f),
                new Vector3(1f, 0f, 0.125f),
                new Vector3(1f, 0f, 0)
            }
        };

        public DoorBuilder
        (
            IAtlasResources atlasResources,
            ILightCalculationService lightCalcService,
            ISunLightService sunLightService,
            IMeshDataFactory meshDataFactory,
            IOptions options
        ) : base(atlasResources, lightCalcService, sunLightService, meshDataFactory, options)
        {
        }

        public override Vector3[][] Vertices
        {
            get { return this._vertices; }
        }

        public override bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight, BlockData blockData, Block block, int rgb = -1)
        {
            // The cast throws InvalidCastException for any other Block type.
            var doorBlock = (DoorBlock)block;

            byte facesMask = blockData.FacesMask;
            Color32 color = BlockColors.ExtractColor(rgb);
            // Data bit layout read here: bits 0-1 give the side (0 to 3), bit 2 marks the upper
            // half and bit 4 marks an open door.
            bool isTop = (blockData.Data & 4) == 4;

            // Shifts the side back by one quarter turn: side 0 gives 3, side 1 gives 0, side 2
            // gives 1 and side 3 gives 2.
            byte rotIndex = (byte)(((blockData.Data & 3) + 3) % 4);

            bool isOpen = (blockData.Data & 16) == 16;
            int doorSide = blockData.Data & 3;

            // In standard game, rotation with no consideration for the side, is strangely shifted
            // This code compensate that result
            if (isTop)
            {
                // Can reach 4 for side 0. Since 4 × 90 is a full turn, that acts like 0.
                rotIndex++;
            }

            // Open doors turn the other way. Example: side 2, lower half gives rotIndex 1, so the
            // turn is 90° when closed and -90° when open.
            int rotation = (isOpen ? -90 : 90) * rotIndex;

            // Metadata-dependent shift, added to each corner after rotation in BuildFace.
            Vector3 offset = block.GetOffset(blockData.Metadata);

            // Build each faces of the block
            for (int i = 0; i < Faces.Length; i++)
            {
                // Bit i of the face mask enables face i. A cleared bit means that face gets
                // neither geometry nor light.
                if ((facesMask & (1 << i)) == 0)
                {
                    continue;
                }

                // Retrieve the id of the current faces from the texture atlas
                CubeFace cubeFace = Faces[i];

                if (!onlyLight)
                {
                    // Passes Metadata rather than Data, so BuildFace decodes side, half and open
                    // state from the metadata byte.
                    this.BuildFace(cubeFace, doorBlock, localPos, mesh, blockData.Metadata, offset);
                }

                Vector3 faceDirection = Vector3i.Directions[i];

                if (isOpen && !isTop && cubeFace == CubeFace.Back ||
                    isTop && cubeFace == CubeFace.Left ||
                    !isTop && cubeFace == CubeFace.Left ||
                    isTop && cubeFace == CubeFace.Back)
                {
                    // Left faces, back faces of upper halves and back faces of open lower halves
                    // sample light from the door's own cell instead of a neighbour.
                    faceDirection = Vector3.zero;
                }

                faceDirection = Quaternion.Euler(0, rotation, 0) * faceDirection;

                // The y component is dropped, so light comes only from a horizontal neighbour or
                // the cell itself. Rounding snaps the rotated vector to whole cells.
                var finalFaceDirection = new Vector3i(MathU.RoundToInt(faceDirection.x), 0, MathU.RoundToInt(faceDirection.z));

                if (isOpen)
                {
                    if (doorSide == 1 || doorSide == 3)
                    {
                        // Open doors on sides 1 and 3 sample from the opposite neighbour.
                        finalFaceDirection = -finalFaceDirection;
                    }
                }

                Vector3i lightPos = worldPos + finalFaceDirection;
                // Texture atlas light level
                this.BuildFaceLight(map, cubeFace, lightPos, mesh, color, 4);
            }

            return true;
        }

        private void BuildFace(CubeFace face, DoorBlock cube, Vector3 position, IMeshData mesh, byte data, Vector3 offset = default(Vector3))
        {
            List<int> indices = mesh.GetIndices(this.AtlasResources.GetAtlas(cube));
            // No facing is passed for the UV lookup; orientation comes only from rot below.
            Rect uv = cube.GetFace(face, CardinalDirections.None, data);

            int j = (int)face;
            bool top = (data & 4) == 4;
            int rot = 0;
            Vector3 offsetDoor = Vector3.zero;

            // Each case pairs a rotation about the cell's origin corner with a translation. Top
            // halves keep one rotation whether open or closed, and when closed they move 0.875
            // toward the far side. Example: side 0, closed top gives rot 0 and offset (0,0,0.875),
            // so the slab spans z 0.875 to 1. Lower halves change rotation when opened and gain a
            // 0.875 shift.
            int doorSide = data & 3;
            bool isOpen = (data & 16) == 16;

            // In standard game, rotation with no consideration for the side, is strangely shifted
            // This code compensate that result
            switch (doorSide)
            {
                case (0):
                    if (top)
                    {
                        offsetDoor = isOpen ? Vector3.zero : new Vector3(0, 0, 0.875f);
                    }
                    else
                    {
                        offsetDoor = isOpen ? new Vector3(-0.875f, 0, 0) : Vector3.zero;
                        rot = isOpen ? 90 : -90;
                    }

                    break;

                case (1):
                    if (top)
                    {
                        offsetDoor = isOpen ? Vector3.zero : new Vector3(0.875f, 0, 0);
                        rot = 90;
                    }
                    else
                    {
                        offsetDoor = isOpen ? new Vector3(0, 0, -0.875f) : Vector3.zero;
                        rot = isOpen ? -180 : 0;
                    }

                    break;

                case (2):
                    if (top)
                    {
                        offsetDoor = isOpen ? Vector3.zero : new Vector3(0, 0, -0.875f);
                        rot = 180;
                    }
                    else
                    {
                        offsetDoor = isOpen ? new Vector3(-0.875f, 0, 0) : Vector3.zero;
                        rot = isOpen ? -90 : 90;
                    }

                    break;

                case (3):
                    if (top)
                    {
                        offsetDoor = isOpen ? Vector3.zero : new Vector3(-0.875f, 0, 0);
                        rot = -90;
                    }
                    else
                    {
                        offsetDoor = isOpen ? new Vector3(0, 0, 0.875f) : Vector3.zero;
                        rot = isOpen ? 0 : 180;
                    }

                    break;
            }

            // The index base must be read before the four corners below are appended, because the
            // new triangles refer to those corners by the positions they are about to take.
            BuildUtils.AddFaceIndices(mesh.Vertices.Count, indices);

            // Compute the vertices of the current face
            var vertices = new Vector3[4];
            var rotation = Quaternion.Euler(0, rot, 0);
            for (int i = 0; i < vertices.Length; i++)
            {
                Vector3 vertex = this.Vertices[j][i];
                // Rotation pivots on the cell's origin corner, then the block offset is added.
                // AddVertices applies position plus offsetDoor afterwards.
                vertices[i] = rotation * vertex + offset;
            }

            BuildUtils.AddVertices(mesh.Vertices, vertices, position + offsetDoor);
            // Adds the face's UV rectangle to match the corners just added.
            BuildUtils.AddFaceUV(uv, mesh.Uv);
        }
    }
}
