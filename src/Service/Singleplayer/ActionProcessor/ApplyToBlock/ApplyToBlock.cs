using System.Collections.Generic;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Map;
using Planet.Service.Network;
using Planet.Service.SinglePlayer;
using Planet.Tools.Map;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.ActionProcessor.ApplyToBlock
{
	/// <summary>
	/// Base for actions that apply the held item to a clicked block. Subclasses share the services
	/// set here and return the chunks they touched.
	/// </summary>
	public abstract class ApplyToBlock : IApplyToBlock
	{
		protected IMap Map;
		protected ISingleplayerPlayer SingleplayerPlayer;
		protected ISingleplayerPutBlockService PutBlockService;
		protected IProcessEventService ProcessEventService;
		protected IItemStackFactory ItemStackFactory;

		protected ApplyToBlock(ISingleplayerPutBlockService putBlockService, ISingleplayerPlayerHolder singleplayerPlayerHolder, IMap map, IProcessEventService processEventService,
			IItemStackFactory itemStackFactory, IBlocksProcessService blocksProcessService)
		{
			PutBlockService = putBlockService;
			// Keeps the player instance held at construction time. A later change of the holder's
			// Player does not reach this object.
			SingleplayerPlayer = singleplayerPlayerHolder.Player;
			Map = map;
			ProcessEventService = processEventService;
			ItemStackFactory = itemStackFactory;
			BlocksProcessService = blocksProcessService;
		}
		/// <summary>
		/// Assigned in the constructor like the other services and cleared in Release.
		/// </summary>
		protected IBlocksProcessService BlocksProcessService;

		/// <summary>
		/// Nulls every service reference, so TryApply must not be called after Release. Returns an
		/// empty list because this class owns nothing to release further.
		/// </summary>
		public virtual IList<IReleasable> Release()
		{
			PutBlockService = null;
			SingleplayerPlayer = null;
			Map = null;
			ProcessEventService = null;
			ItemStackFactory = null;
			BlocksProcessService = null;

			return new List<IReleasable>();
		}

		/// <summary>
		/// Apply the process to the block and performs the changes in the map service.
		/// </summary>
		/// <returns>Returns the list the chunks positions that were changed.</returns>
		/// <param name="blockData">The block data from the clicked block.</param>
		/// <param name="localPos">The blocks position inside the chunk</param>
		/// <param name="chunkPosition">The chunk position.</param>
		/// <param name="changedChunks">Chunks positions that have to be changed to send the event or re-build chunks.</param>
		public abstract bool TryApply(BlockData blockData, Vector3i localPos,
			Vector2i chunkPosition, out List<Vector2i> changedChunks);
	}
}
