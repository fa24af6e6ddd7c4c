using System.Collections.Generic;
using System.Reflection;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Builder;
using Planet.Service.Localization;

namespace Planet.Model.Map.Block
{
	/// <summary>
	/// Every block the block factory makes, once, by id, and an unknown block for the ids it makes
	/// none for. Each block gets its builder and its textures when the set is made, and its names
	/// then and whenever the language changes.
	/// </summary>
	public class BlockSet : IBlockSet
	{
		/// <summary>
		/// Blocks a line of sight or reach passes through: plants, torches, fire and thin
		/// layers.
		/// </summary>
		public static readonly HashSet<byte> RayMissBlocks = new HashSet<byte>
		{
			BlockFactory.SaplingId,
			BlockFactory.GrassId,
			BlockFactory.DeadBushId,
			BlockFactory.DandelionId,
			BlockFactory.FlowersId,
			BlockFactory.BrownMushroomId,
			BlockFactory.RedMushroomId,
			BlockFactory.TorchId,
			BlockFactory.FireId,
			BlockFactory.CropsBlockId,
			BlockFactory.RedTorchOffId,
			BlockFactory.RedTorchOnId,
			BlockFactory.SnowId,
			BlockFactory.SugarCaneBlockId,
			BlockFactory.VinesId,
			BlockFactory.CarrotBlockId,
			BlockFactory.PotatoBlockId,
			BlockFactory.DoublePlantsId,
			BlockFactory.BeetrootStemId
		};

		/// <summary>
		/// Light that the items of shining blocks give off in the hand, by item id.
		/// </summary>
		public static readonly Dictionary<short, int> Luminous = new Dictionary<short, int>
		{
			{ BlockFactory.GlowStoneId, 15 },
			{ BlockFactory.JackOLanternId, 15 },
			{ BlockFactory.TorchId, 14 },
			{ BlockFactory.RedTorchOnId, 7 }
		};

		private const int IdsCount = byte.MaxValue + 1;

		private readonly Block[] _blocks = new Block[IdsCount];

		public BlockSet(IBlockFactory blockFactory, IAtlasResources atlasResources, IBlockBuilderFactory blockBuilderFactory, ILocalizationService localizationService)
		{
			AtlasResources = atlasResources;

			// Every method of the factory without parameters makes one block, valid to build with.
			foreach (MethodInfo method in typeof(IBlockFactory).GetMethods())
			{
				if (method.GetParameters().Length != 0 || !typeof(Block).IsAssignableFrom(method.ReturnType))
				{
					continue;
				}

				var block = (Block) method.Invoke(blockFactory, null);
				_blocks[block.Id] = block.SetValidState(true);
			}

			// An id no block is made for still gets an unknown block, so a cell that holds it keeps
			// its value; air stays empty. The stub id is one of them: the singleplayer world gives
			// it a decorator of its own (BlockDecoratorSet), which takes its block from here.
			for (var id = BlockFactory.AirId + 1; id <= BlockFactory.StubBlockId; id++)
			{
				if (_blocks[id] == null)
				{
					_blocks[id] = blockFactory.CreateUnknownBlock((byte) id);
				}
			}

			foreach (var block in _blocks)
			{
				if (block != null)
				{
					block.InitBuilder(blockBuilderFactory);
					block.RegisterTexture(atlasResources);
				}
			}

			UpdateLocalization();
			localizationService.LocalizationChanged += UpdateLocalization;
		}

		public Block this[int id]
		{
			get { return IsPresent(id) ? _blocks[id] : null; }
		}

		public Block this[string name]
		{
			get
			{
				foreach (var block in _blocks)
				{
					if (block != null && block.GetName() == name)
					{
						return block;
					}
				}

				return null;
			}
		}

		/// <summary>
		/// The size of the id range; not every id in it has a block.
		/// </summary>
		public int BlocksCount
		{
			get { return IdsCount; }
		}

		public bool IsPresent(int id)
		{
			return id >= 0 && id < IdsCount && _blocks[id] != null;
		}

		public IAtlasResources AtlasResources { get; private set; }

		private void UpdateLocalization()
		{
			foreach (var block in _blocks)
			{
				if (block != null)
				{
					block.UpdateLocalization();
				}
			}
		}
	}
}
