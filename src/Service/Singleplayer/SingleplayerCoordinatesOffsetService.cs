/*
 * Offset service for singleplayer, where the offset stays at zero. The first Initialize ignores
 * the chunk position and zeroes the offsets, and later calls return early.
 */
using Planet.Service.Map;
using Planet.Tools.Map;
using protocol;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Service.Singleplayer
{
	public class SingleplayerCoordinatesOffsetService : CoordinatesOffsetService
	{
		public override void Initialize(pChunkPosition chunkPosition)
		{
			if (IsInitialized) return;
			OffsetX = 0;
			OffsetZ = 0;
			Reset();
			IsInitialized = true;
		}

		public override void Reset()
		{
			base.Reset();
			// The previous offset is zeroed too, so no shift is carried over.
			PreviousOffset = new Vector2i(0, 0);
		}
	}
}
