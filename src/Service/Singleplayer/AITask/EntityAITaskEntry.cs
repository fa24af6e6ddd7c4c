/*
 * Pairs an AI task with its priority; both are fixed when the entry is built.
 */
namespace Planet.Service.Singleplayer.AITask
{
	public class EntityAITaskEntry : IEntityAITaskEntry
	{
		public EntityAITaskEntry(int prority, IEntityAIBase aiTask)
		{
			this.Priority = prority;
			this.Action = aiTask;
		}

		public IEntityAIBase Action { get; private set; }
		/// <summary>
		/// In EntityAITasks.CanUse a smaller number outranks a larger one.
		/// </summary>
		public int Priority { get; private set; }
	}
}
