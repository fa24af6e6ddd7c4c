/*
 * Shifts chunk and chunklet coordinates by a fixed X/Z offset taken from the first chunk position
 * given to Initialize. ApplyOffset subtracts it and RemoveOffset adds it back, leaving Y
 * unchanged. The offset stays fixed until Reset, which clears it, keeps the old value for
 * RemovePreviousOffset and lets Initialize set a new one. Before Initialize the offset is zero, so
 * the methods return their input coordinates.
 */
using System.Collections.Generic;
using Planet.Tools;
using Planet.Tools.Map;
using protocol;
using Uniject.Interface;

namespace Planet.Service.Map
{
	public class CoordinatesOffsetService : ICoordinatesOffsetService, IReleasable
	{
		protected bool IsInitialized;
		protected int OffsetX;
		protected int OffsetZ;
		protected Vector2i PreviousOffset;

		public CoordinatesOffsetService()
		{
		}

		public pChunkPosition ApplyOffset(pChunkPosition chunkPosition)
		{
			return new pChunkPosition
			{
				x = chunkPosition.x - OffsetX,
				z = chunkPosition.z - OffsetZ
			};
		}
		
		public Vector2i ApplyOffset(int x, int z)
		{
			return new Vector2i
			(
				x - OffsetX,
				z - OffsetZ
			);
		}

		/// <summary>
		/// Ignored after the first call until Reset. Example: initialized with (100, -20),
		/// ApplyOffset(105, -18) gives (5, 2) and RemoveOffset(5, 2) gives (105, -18) again.
		/// </summary>
		public virtual void Initialize(pChunkPosition chunkPosition)
		{
			if(IsInitialized) return;
			OffsetX = chunkPosition.x;
			OffsetZ = chunkPosition.z;	
			IsInitialized = true;
			SLogger.Log(() => "Coordinates Offset Initialized: " + OffsetX + "," + OffsetZ);
			SLogger.LogToReport(SLogger.LogComponents.Map, "Coordinates Offset Initialized: " + OffsetX + "," + OffsetZ);
		}

		public Vector3i ApplyOffset(Vector3i chunkletPosition)
		{
			return new Vector3i
			(
				chunkletPosition.X - OffsetX,
				chunkletPosition.Y,
				chunkletPosition.Z - OffsetZ
			);
		}

		public Vector2i ApplyOffset(Vector2i chunkPosition)
		{
			return new Vector2i
			(
				chunkPosition.X - OffsetX,
				chunkPosition.Z - OffsetZ
			);
		}

		public pChunkPosition RemoveOffset(pChunkPosition chunkPosition)
		{
			return new pChunkPosition
			{
				x = chunkPosition.x + OffsetX,
				z = chunkPosition.z + OffsetZ
			};
		}

		public Vector2i RemoveOffset(Vector2i chunkPosition)
		{
			return new Vector2i
			(
				chunkPosition.X + OffsetX,
				chunkPosition.Z + OffsetZ
			);
		}

		public Vector3i RemoveOffset(Vector3i chunkletPosition)
		{
			return new Vector3i
			(
				chunkletPosition.X + OffsetX, 
				chunkletPosition.Y,
				chunkletPosition.Z + OffsetZ
			);
		}

		/// <summary>
		/// Converts positions made under the offset that was in use before the last Reset.
		/// </summary>
		public Vector2i RemovePreviousOffset(Vector2i chunkPosition)
		{
			return new Vector2i
			(
				chunkPosition.X + PreviousOffset.X,
				chunkPosition.Z + PreviousOffset.Z
			);
		}
		
		/// <summary>
		/// Saves the current offset as PreviousOffset before zeroing it, so positions from before
		/// the reset can still be converted back.
		/// </summary>
		public virtual void Reset()
		{
			IsInitialized = false;
			PreviousOffset = new Vector2i(OffsetX, OffsetZ);
			OffsetX = OffsetZ = 0;
		}

		#region IReleasable

		/// <summary>
		/// Holds nothing to release and returns null.
		/// </summary>
		public IList<IReleasable> Release()
		{
			return null;
		}

		#endregion
	}
}
