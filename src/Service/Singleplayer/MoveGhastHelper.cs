/*
 * Steers a flying mob, replacing only the per-frame update of the ground helper. It measures
 * distance to the target in three dimensions and does no block avoidance; instead it stops pathing
 * when a solid block sits inside the mob's bounding box. The turn-only mode and the turn-then-lock
 * rotation match the base class, and only yaw is ever applied.
 */
using Planet.Model.Entity;
using Planet.Model.Singleplayer.Entity;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Service.Singleplayer
{
	public class MoveGhastHelper : MoveEntityHelper
	{
		public MoveGhastHelper(IMob entity) : base(entity)
		{
		}

		public override void OnUpdate()
		{
			if (Entity == null)
			{
				return;
			}

			Entity.MoveStrafing = 0f;

			if (IsUpdate)
			{
				if (IsRotationOnly)
				{
					// NPC stop and just change rotation
					Quaternion destinationRotation = Quaternion.Euler(Rotation);
					Quaternion currentRotation = Quaternion.Euler(Entity.Rotation);

					if (Quaternion.Angle(currentRotation, destinationRotation) >= 0.1f)
					{
						float angle = Quaternion.RotateTowards(currentRotation, destinationRotation, RotationSpeed * Time.deltaTime).eulerAngles.y;
						Entity.Rotation = new Vector3(0f, angle, 0f);
					}
					else
					{
						IsUpdate = false;
						IsRotationOnly = false;
					}
				}
				else
				{
					// Unlike the base class the heading keeps its vertical part, but only the yaw
					// of the resulting rotation is used below.
					Vector3 shift = (Position - Entity.Position).normalized;
					var destinationRotation = Quaternion.LookRotation(shift);
					var startRotation = Quaternion.Euler(Entity.Rotation);

					// dist to destination
					float dx = Position.x - Entity.BoundingBox.Center.x;
					float dy = Position.y - Entity.BoundingBox.Center.y;
					float dz = Position.z - Entity.BoundingBox.Center.z;
					// Squared 3D distance, so arrival means within 0.5 blocks including height.
					float dist = dx * dx + dz * dz + dy * dy;

					// check visible blocks
					bool blocked = false;
					var entityHalfSize = Entity.BoundingBox.Size;

					// Scans offsets spanning the bounding box size around the mob's block
					// position; a hit needs both a non-empty block and the offset point inside the
					// bounding box.
					for (int x = (int) (-entityHalfSize.x); x <= entityHalfSize.x; x++)
					{
						for (int z = (int) (-entityHalfSize.z); z <= entityHalfSize.z; z++)
						{
							for (int y = (int) (-entityHalfSize.y); y <= entityHalfSize.y; y++)
							{
								// is any any block around of NPC
								var block = Entity.Map.GetBlockData(Entity.Position3I + new Vector3i(x, y, z));
								if (block.IsEmpty == false &&
									Entity.BoundingBox.IsVec3Inside(Entity.Position + new Vector3(x, y, z)))
								{
									blocked = true;
									break;
								}
							}
						}
					}

					// after checking prepare, and set new direction
					if (dist < 0.25f || blocked)
					{
						Entity.PathNavigate.ClearPathEntity();
					}
					else
					{
						Entity.MoveStrafing = Speed;
					}

					if (Quaternion.Angle(startRotation, destinationRotation) >= 0.1f && StartMoving == false)
					{
						// Uses the literal 1000, the same value as RotationSpeed.
						float angle = Quaternion.RotateTowards(startRotation, destinationRotation, 1000 * Time.deltaTime).eulerAngles.y;
						Entity.Rotation = new Vector3(0f, angle, 0f);
					}
					else if (StartMoving == false)
					{
						// after rotate animation set the position for NPC
						StartMoving = true;
						Entity.Rotation = Rotation;
					}
				}
			}
		}
	}
}
