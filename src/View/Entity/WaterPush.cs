using System.Collections.Generic;

using Planet.Model.Map;
using Planet.Model.Map.Block.Data;
using Planet.Tools.Map;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Entity
{
    /// <summary>
    /// Works out which way flowing water carries an entity: the flow directions of the water cells
    /// in its column, summed, made one long and turned into the entity's own forward and strafe
    /// input for its yaw.
    /// </summary>
    public class WaterPush : IWaterPush
    {
        /// <summary>
        /// Scans the cells from position.Y + min to position.Y + max. The result's x is added to the
        /// forward input and its y to the strafe input; still water gives zero.
        /// </summary>
        public Vector2 TryToPushByWater(int min, int max, IMap map, Vector3i position, float rotation)
        {
            int flowX = 0;
            int flowZ = 0;
            for (int dy = min; dy <= max; dy++)
            {
                var cell = new Vector3i(position.X, position.Y + dy, position.Z);
                var flowingBlock = map.GetBlock(cell) as FlowingBlock;
                if (flowingBlock == null || !flowingBlock.IsWater)
                {
                    continue;
                }

                // Falling water flows straight down and adds nothing across.
                Vector3i direction = flowingBlock.GetFlowingDirection(map, cell, map.GetBlockData(cell).Metadata);
                flowX += direction.X;
                flowZ += direction.Z;
            }

            if (flowX == 0 && flowZ == 0)
            {
                return Vector2.zero;
            }

            var flow = new Vector2(flowX, flowZ).normalized;

            // The inverse of the turn a mob applies to its input: motion x gets strafe·sin − forward·cos
            // and motion z gets forward·sin + strafe·cos of the yaw.
            float yawRadians = rotation * Mathf.Deg2Rad;
            float sin = MathU.Sin(yawRadians);
            float cos = MathU.Cos(yawRadians);
            float forward = flow.y * sin - flow.x * cos;
            float strafe = flow.x * sin + flow.y * cos;
            return new Vector2(forward, strafe);
        }

        public IList<IReleasable> Release()
        {
            return null;
        }
    }
}
