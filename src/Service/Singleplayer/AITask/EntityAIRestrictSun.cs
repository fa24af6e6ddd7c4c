/*
 * Makes the mob's path navigator avoid sun while the time controller reports day, and turns that
 * flag off again when the task is reset.
 */
using Planet.Model.Singleplayer.Entity;
using Planet.Service.Tools;
using Planet.Tools;

namespace Planet.Service.Singleplayer.AITask
{
	public class EntityAIRestrictSun : EntityAIBase, IEntityAIRestrictSun
	{
		private readonly IToolsService _toolsService;

		public EntityAIRestrictSun(IToolsService toolsService)
		{
			this._toolsService = toolsService;
		}

		public override bool ShouldExecute()
		{
			return this._toolsService.TimeController.IsDay;
		}

		public override void StartExecuting()
		{
			SLogger.Log(SLogger.LogComponents.Mobs, () => "Start EntityAIRestrictSun: " + this.Mob.Id);
			this.Mob.PathNavigate.IsAvoidSun = true;
		}

		public override void ResetTask()
		{
			// EntityAITasks calls ResetTask whenever it removes the task from the executing set,
			// so the flag is cleared whichever way the task stops.
			base.ResetTask();
			this.Mob.PathNavigate.IsAvoidSun = false;
		}
	}
}
