/*
 * Ushort task flags on bits 0 to 11. All is 65535, which sets every bit, and
 * NotRemovableOnDisconnect combines Critical, Dispose and Connection into 100.
 */
using System;


namespace Planet.Enums.Thread {
	[Flags]
	public enum TaskType : ushort {
		Default        = 1 << 0,
		ChunkData      = 1 << 1,
		Connection     = 1 << 2,
		BuildChunklet  = 1 << 3,
		RebuildMap     = 1 << 4,
		Dispose        = 1 << 5,
		Critical  	   = 1 << 6,
		EnemyActivity  = 1 << 7,
		AutoSave       = 1 << 8,
		MeshBuilding   = 1 << 9,
		BlockActivity  = 1 << 10,
		ProcessEventService_ControlEnemyViews = 1 << 11,

		All = ushort.MaxValue,

		NotRemovableOnDisconnect = Critical |
								   Dispose |
								   Connection
	}
}
