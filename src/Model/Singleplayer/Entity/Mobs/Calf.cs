/*
 * Calf: the young form of Cow. While IsChild it uses a 0.8×0.8 box and the Calf entity type;
 * otherwise it falls back to Cow's values. Its own task list adds following the parent. GrowingUp
 * discards that list and installs Cow's AI.
 */
using Planet.Model.Map;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Tools;
using Planet.Service.Singleplayer.Physics;
using UnityEngine;
using Planet.Enums;
using Planet.Service.Singleplayer;
using protocol;
using Planet.Model.Map.Item;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
	public class Calf : Cow, ICalf
	{
		public Calf(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, ISingleplayerEntityFactory singleplayerEntityFactory, ILivingEntityCompositor compositor) : base(map, toolsService, mobAiTaskFactory, singleplayerEntityFactory, compositor)
		{
		}

		public override float Height
		{
			get { return IsChild ? 0.8f : base.Height; }
		}

		public override float Width
		{
			get { return IsChild ? 0.8f : base.Width; }
		}

		public override EntityType EntityType
		{
			get { return IsChild ? EntityType.Calf : base.EntityType; }
		}

		public override void GrowingUp()
		{
			// A fresh container drops every calf task before the adult AI is added; without it
			// both sets would run.
			Tasks = new EntityAITasks();
			base.InitializeAI();
		}

		/// <summary>
		/// The tasks include swimming, panic, tempt, following the parent and wandering at 1.25,
		/// followed by watching players within 6 and idling.
		/// </summary>
		protected override void InitializeAI()
		{
			Tasks.AddTask(0, MobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
			Tasks.AddTask(1, MobAiTaskFactory.CreateEntityAIPanic().Initialize(this));
			Tasks.AddTask(3, MobAiTaskFactory.CreateEntityAITempt().Initialize(this, false));
			Tasks.AddTask(4, MobAiTaskFactory.CreateEntityAIFollowParent().Initialize(this));
			Tasks.AddTask(5, MobAiTaskFactory.CreateEntityAIWander().Initialize(this, 1.25f));
			Tasks.AddTask(6, MobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof(Player.ISingleplayerPlayer), 6.0f));
			Tasks.AddTask(7, MobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));
		}
	}
}
