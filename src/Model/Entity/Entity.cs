/*
 * Base for map entities: it keeps a float position with a derived integer block position, a
 * bounding box sized from Width and Height, a separate server-side chunk and local position, and
 * rotation helpers. SetPositionAndBounds moves the entity and its box together.
 * ServerPositionBoundingBox builds a fresh box at the server position from a pool. The Grounded
 * event is raised only when ProcessGrounded is called.
 */
using System;
using Planet.Model.Map;
using Planet.Tools.Map;
using protocol;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Planet.Model.Entity
{
	public abstract class Entity : IEntity
	{
		protected float HalfWidth;
		private Vector3 _position;

		protected Entity(IMap map)
		{
			Map = map;
			BoundingBox = new AABB(0, 0, 0, 0, 0, 0);
			// The virtual Width is read during construction, so HalfWidth takes the most derived
			// override, e.g. a 0.9-wide mob gets 0.45.
			HalfWidth = Width * 0.5f;
		}

		public virtual long Id { get; set; }

		public virtual float Height { get { return 1f; } }

		public virtual float Width { get { return 1f; } }

		public virtual float ExpandWidthBoundingBox { get { return 0; } }

		public bool IsPushingOut { get; protected set; }

		public virtual void Fall(float fallBlockCount)
		{
		}

		public AABB BoundingBox { get; set; }

		public Vector3 Rotation { get; set; }

		public virtual Vector3 Position
		{
			get
			{
				return _position;
			}
			set
			{
				// Setting Position also refreshes Position3I so the two stay in step; the bounding
				// box is not moved here.
				_position = value;
				Position3I = Vector3i.Unity2MapPosition(_position);
			}
		}

		public void SetServerPosition(pMapPosition mapPosition)
		{
			// Takes the chunk x and z and the local x, y, z exactly as the protocol gives them.
			ServerChunkPosition = new Vector2i(mapPosition.chunk_position.x, mapPosition.chunk_position.z);
			ServerLocalPosition = new Vector3(mapPosition.x, mapPosition.y, mapPosition.z);
		}

		public void SetServerPosition(Vector3 mapPosition)
		{
			// Splits a world position into its chunk and its position inside that chunk.
			ServerChunkPosition = Chunk.ToChunkPosition(Vector3i.Unity2MapPosition(mapPosition));
			ServerLocalPosition = Chunk.ToLocalPosition(mapPosition);
		}

		public Vector2i ServerChunkPosition { get; private set; }

		public Vector3 ServerLocalPosition { get; private set; }

		public AABB ServerPositionBoundingBox
		{
			get
			{
				// Rebuilds the world block position from the server chunk and local position; the
				// box spans HalfWidth either side in x and z and Height upward from y.
				var worldPosition = Chunk.ToWorldPosition(ServerChunkPosition, Vector3i.Unity2MapPosition(ServerLocalPosition));
				return AABB.AABBPool.GetAABB(worldPosition.X - HalfWidth,
											 worldPosition.Y,
											 worldPosition.Z - HalfWidth,
											 worldPosition.X + HalfWidth,
											 worldPosition.Y + Height,
											 worldPosition.Z + HalfWidth);
			}
		}

		public Vector3i Position3I { get; protected set; }

		public IMap Map { get; set; }

		public bool Enabled { get; set; }

		public virtual bool IsGravity { get; set; }

		public virtual float StepHeight { get { return 1; } }

		public virtual void SetPositionAndBounds(Vector3 position)
		{
			Position = position;
			BoundingBox.SetBounds(position.x - HalfWidth,
								  position.y, position.z - HalfWidth,
								  position.x + HalfWidth,
								  position.y + Height,
								  position.z + HalfWidth);
		}

		public virtual float GetCurrentRotationY()
		{
			// 0.01745329 is pi over 180, which turns degrees into radians; the Y angle is negated
			// as well, unlike X.
			return -0.01745329f * Rotation.y;
		}

		public virtual float GetCurrentRotationX()
		{
			return 0.01745329f * Rotation.x;
		}

		public event Action Grounded;

		public void ProcessGrounded()
		{
			// Raises Grounded only when there is a subscriber.
			if (Grounded != null) Grounded();
		}
	}
}
