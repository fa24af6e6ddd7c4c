/*
 * Steers a ground mob toward a target one frame at a time, either turning in place or turning and
 * then walking. SetMoveTo stores the target and its yaw and arms the helper; SetRotation arms a
 * turn-only mode; OnUpdate, called each frame, reapplies the movement input and clears the
 * entity's path on arrival. While walking it scans nearby blocks for a specific block id and bends
 * the heading away from any it finds.
 */
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Model.Singleplayer.Entity;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Service.Singleplayer
{
	public class MoveEntityHelper : IMoveEntityHelper
	{
		/// <summary>
		/// Degrees per second passed to Quaternion.RotateTowards, scaled by Time.deltaTime.
		/// </summary>
		protected const int RotationSpeed = 1000;

		protected readonly IMob Entity;
		protected bool IsRotationOnly;
		protected Vector3 Rotation;
		protected Vector3 Position;
		/// <summary>
		/// False while the mob is still turning toward its heading; once set, OnUpdate stops
		/// changing the rotation until the next SetMoveTo.
		/// </summary>
		protected bool StartMoving;

		public MoveEntityHelper(IMob entity)
		{
			Entity = entity;
			Position = new Vector3(Entity.BoundingBox.Center.x, Entity.BoundingBox.MinY, Entity.BoundingBox.Center.z);
			Rotation = Entity.Rotation;
		}

		public bool IsUpdate { get; protected set; }
		public float NextRotation { get { return Rotation.y; } }
		public float Speed { get; set; }

		public virtual void OnUpdate()
		{
			if (Entity == null)
			{
				return;
			}

			// Reset every frame so the mob stands still unless a walking branch below sets it
			// again.
			Entity.MoveStrafing = 0f;

			if (IsUpdate)
			{
				if (IsRotationOnly)
				{
					// NPC stop and just change rotation
					Quaternion destinationRotation = Quaternion.Euler(Rotation);
					Quaternion currentRotation = Quaternion.Euler(Entity.Rotation);

					// Within 0.1 degrees the turn counts as done and the helper goes idle.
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
					// Heading is horizontal only; height differences to the target are ignored.
					Vector3 shift = (Position - Entity.Position).normalized;
					shift.y = 0f;

					Vector3 entityHalfSize = Entity.BoundingBox.Size;
					entityHalfSize.y = 0f;

					// check near visible blocks
					for (int x = (int) (-2f - entityHalfSize.x); x <= 2f + entityHalfSize.x; x++)
					{
						for (int z = (int) (-2f - entityHalfSize.z); z <= 2f + entityHalfSize.z; z++)
						{
							var chunk = Entity.Map.GetChunk(Chunk.ToChunkPosition(Entity.Position3I.X + x, Entity.Position3I.Z + z));
							var cPos = new Vector3(Entity.Position3I.X + x, Entity.Position3I.Y - 1, Entity.Position3I.Z + z);
							var pos = Vector3i.Unity2MapPosition(Chunk.ToLocalPosition(cPos));

							for (int y = -1; y <= 1; y++)
							{
								if (x == 0 && z == 0)
								{
									break;
								}
								var block = chunk.GetBlockData(pos);
								pos = pos + Vector3i.Up;

								if (block.Id == 81) // NPC check cactus on ground
								{
									// get 2D direction from block to entity
									cPos = cPos + new Vector3(0.5f, 0f, 0.5f);
									Vector3 dir = Entity.Position - cPos;

									// near to start point we need to calc original direction to exit from problem zone
									if (Vector3.Angle(dir.normalized, shift) <= 5)
									{
										Vector3 center = Entity.Position - dir / 2;
										Vector3 i;
										Vector3 i2;
										MathU.CircleToCircleIntersection(cPos, 0.5f, center, dir.magnitude / 2, out i, out i2);
										dir = Entity.Position - i;
									}
									dir.y = 0;

									const float mobMapHalfSize = 1.4f;
									// The push weakens with distance: with a size magnitude of 0.6
									// and the block 1.0 away the weight is (2 + 0.6 - 1.0) / (1.4
									// + 0.6) = 0.8, and it reaches 0 at 2.6 away. The break takes
									// only the first matching block per column.
									shift = (shift + (dir.normalized *
													  MathU.Clamp01((2f + entityHalfSize.magnitude - dir.magnitude) /
																	(mobMapHalfSize + entityHalfSize.magnitude)))).normalized;
									break;
								}
							}
						}
					}

					var destinationRotation = Quaternion.LookRotation(shift);
					var startRotation = Quaternion.Euler(Entity.Rotation);

					float dx = Position.x - Entity.BoundingBox.Center.x;
					float dz = Position.z - Entity.BoundingBox.Center.z;
					float dist = dx * dx + dz * dz;

					// Squared horizontal distance, so arrival means within 0.5 blocks of the
					// target.
					if (dist < 0.25f)
					{
						Entity.PathNavigate.ClearPathEntity();
					}
					else
					{
						Entity.MoveStrafing = Speed;
					}

					// Turns toward the adjusted heading until aligned, then snaps to the yaw
					// stored by SetMoveTo and locks it.
					if (Quaternion.Angle(startRotation, destinationRotation) >= 0.1f && StartMoving == false)
					{
						float angle = Quaternion.RotateTowards(startRotation, destinationRotation, RotationSpeed * Time.deltaTime).eulerAngles.y;
						Entity.Rotation = new Vector3(0f, angle, 0f);
					}
					else if (StartMoving == false)
					{
						StartMoving = true;
						Entity.Rotation = Rotation;
					}
				}
			}
		}

		public void SetMoveTo(float x, float y, float z, float speed)
		{
			if (Entity == null)
			{
				return;
			}

			IsRotationOnly = false;
			Position.Set(x, y, z);
			// Yaw is measured from the bottom centre of the bounding box, the same point the
			// constructor stores as Position.
			Rotation = new Vector3(0, Quaternion.LookRotation(Position - new Vector3(Entity.BoundingBox.Center.x, Entity.BoundingBox.MinY, Entity.BoundingBox.Center.z)).eulerAngles.y, 0);
			StartMoving = false;
			Speed = speed;
			IsUpdate = true;
		}

		public void SetMoveTo(Vector3 destination, float speed)
		{
			SetMoveTo(destination.x, destination.y, destination.z, speed);
		}

		/// <summary>
		/// Only the yaw changes; pitch and roll keep whatever Rotation last held.
		/// </summary>
		public void SetRotation(float angle)
		{
			Rotation.y = angle;
			IsUpdate = true;
			IsRotationOnly = true;
		}

		/// <summary>
		/// Unlike the other public methods this one does not check Entity for null.
		/// </summary>
		public void Stop()
		{
			IsRotationOnly = false;
			IsUpdate = false;
			Entity.Stop();
		}
	}
}
