/*
 * Builds a pane from up to two thin upright boxes through the cell's centre, one along x and one
 * along z. Build asks the block which horizontal neighbours it joins and stretches each box toward
 * those sides. It then hands each box to AddBox, which adds the box's faces, textures and light.
 * GetColor is the hook through which a subclass tints the pane.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Data;
using Planet.Model.Options;
using Planet.Service.Environment;
using Planet.Service.Map;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Builder
{
    /// <summary>
    /// Glass panes and bars: thin slabs from the cell's centre toward each side the pane joins,
    /// or a cross of both slabs when it joins nothing. Textures come from the block for the
    /// neighbours it has.
    /// </summary>
    public class CrossPaneBuilder : BlockBuilder, ICrossPaneBuilder
    {
        /// <summary>
        /// Each box spans 0.5 ± HalfThickness across its thin direction, in block units.
        /// </summary>
        private const float HalfThickness = CrossPaneBlock.ThicknessBlock / 2f;

        public CrossPaneBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService,
            ISunLightService sunLightService, IMeshDataFactory meshDataFactory, IOptions options)
            : base(atlasResources, lightCalcService, sunLightService, meshDataFactory, options)
        {
        }

        public override bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight,
            BlockData blockData, Block block, int rgb = -1)
        {
            if (blockData.FacesMask == (int)CubeFaceMask.Empty)
                return false;

            // The cast needs the block to be a CrossPaneBlock; any other block type throws
            // InvalidCastException here.
            var pane = (CrossPaneBlock)block;
            var neighbor = new CrossPaneNeighbor(
                pane.CheckNeighborBlock(map, worldPos + Vector3i.Forward),
                pane.CheckNeighborBlock(map, worldPos + Vector3i.Back),
                pane.CheckNeighborBlock(map, worldPos + Vector3i.Left),
                pane.CheckNeighborBlock(map, worldPos + Vector3i.Right));
            var color = GetColor(rgb);
            // A pane joined to nothing takes both slabs at full width, which forms a cross.
            var alone = neighbor.NeighborsCount == 0;

            // The slab along x, on the west and east sides.
            if (alone || neighbor.IsWest || neighbor.IsEast)
            {
                // For example, when the pane joins only the west side, x runs from 0 to 0.5 +
                // HalfThickness, so the slab stops just past the centre.
                var min = new Vector3(neighbor.IsWest || alone ? 0f : 0.5f - HalfThickness, 0f, 0.5f - HalfThickness);
                var max = new Vector3(neighbor.IsEast || alone ? 1f : 0.5f + HalfThickness, 1f, 0.5f + HalfThickness);
                AddBox(localPos, worldPos, map, mesh, onlyLight, pane, neighbor, min, max, color);
            }

            // The slab along z, on the north and south sides.
            if (alone || neighbor.IsNorth || neighbor.IsSouth)
            {
                // South stretches the slab to z = 0 and north to z = 1; a side that isn't joined
                // stops at the centre's edge.
                var min = new Vector3(0.5f - HalfThickness, 0f, neighbor.IsSouth || alone ? 0f : 0.5f - HalfThickness);
                var max = new Vector3(0.5f + HalfThickness, 1f, neighbor.IsNorth || alone ? 1f : 0.5f + HalfThickness);
                AddBox(localPos, worldPos, map, mesh, onlyLight, pane, neighbor, min, max, color);
            }

            return true;
        }

        /// <summary>
        /// Plain panes are not tinted.
        /// </summary>
        protected virtual Color GetColor(int rgb)
        {
            return Color.white;
        }

        private void AddBox(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight,
            CrossPaneBlock pane, CrossPaneNeighbor neighbor, Vector3 min, Vector3 max, Color color)
        {
            // Gives one vertex set for each entry of Faces, for a box of this size at the origin;
            // the sets are moved to localPos + min when added.
            var faces = Bounds2Vertices(max - min);
            // Every face of the box is added, because no faces mask is checked here.
            for (var faceIndex = 0; faceIndex < Faces.Length; faceIndex++)
            {
                var face = Faces[faceIndex];
                if (!onlyLight)
                {
                    // The indices are taken from the current vertex count before the face's
                    // vertices are appended, so they point at those vertices.
                    BuildUtils.AddFaceIndices(mesh.Vertices.Count, mesh.GetIndices(AtlasResources.GetAtlas(pane)));
                    BuildUtils.AddVertices(mesh.Vertices, faces[faceIndex], localPos + min);
                    BuildUtils.AddFaceUV(pane.GetTexture(face, neighbor), mesh.Uv);
                }

                // Light for every face is sampled at the pane's own cell, not a neighbour's, and
                // no metadata is passed.
                BuildFaceLight(map, face, worldPos, mesh, color, faces[faceIndex].Length);
            }
        }
    }
}
