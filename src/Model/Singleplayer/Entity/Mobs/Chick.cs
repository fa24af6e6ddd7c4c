/*
 * Chick: the young form of Chicken, with a 0.35×0.45 box and the Chick type while IsChild, and its
 * own task list that follows the parent. The constructor sets the growing age to 24000. GrowingUp
 * arms the egg timer, replaces the tasks and installs Chicken's AI.
 */
using UnityEngine;
using Planet.Model.Map;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Tools;
using Planet.Service.Singleplayer.Physics;
using Planet.Model.Map.Item;
using Planet.Enums;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
	public class Chick : Chicken, IChick
	{
		public Chick(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, ISingleplayerEntityFactory singleplayerEntityFactory, IEntityPhysicsService entityPhysicsService, IItemStackFactory itemStackFactory, ILivingEntityCompositor compositor) : base(map, toolsService, mobAiTaskFactory, singleplayerEntityFactory, entityPhysicsService, itemStackFactory, compositor)
		{
			// This sets a growing age of 24000 on the shared Age object.
			Age.GrowingAge = 24000;
		}

		public override float Height
		{
			get { return IsChild ? 0.35f : base.Height; }
		}

		public override float Width
		{
			get { return IsChild ? 0.45f : base.Width; }
		}

		public override EntityType EntityType
		{
			get { return IsChild ? EntityType.Chick : base.EntityType; }
		}

		public override void GrowingUp()
		{
			// Random.Next excludes its upper bound, so the first egg comes after 6000 to 11999
			// ticks.
			TicksToSpawEgg = 6000 + Random.Next(0, 6000);
			// The fresh container discards the chick's tasks, so only Chicken's AI remains.
			Tasks = new EntityAITasks();
			base.InitializeAI();
		}

		protected override void InitializeAI()
		{
			Tasks.AddTask(0, MobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
			Tasks.AddTask(1, MobAiTaskFactory.CreateEntityAIPanic().Initialize(this));
			Tasks.AddTask(3, MobAiTaskFactory.CreateEntityAITempt().Initialize(this, false));
			Tasks.AddTask(4, MobAiTaskFactory.CreateEntityAIFollowParent().Initialize(this));
			// The chick wanders at 10 rather than the 1.25 used by Calf.
			Tasks.AddTask(6, MobAiTaskFactory.CreateEntityAIWander().Initialize(this, 10.0f));
			Tasks.AddTask(7, MobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof(Player.ISingleplayerPlayer), 6.0f));
			Tasks.AddTask(8, MobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));
		}
	}
}
