/*
 * Base for mob AI tasks: Initialize binds the mob that every other member reads. ContinueExecuting
 * defaults to re-running ShouldExecute, StartExecuting and UpdateTask do nothing, and ResetTask
 * logs and clears the mob's path.
 */
using Planet.Model.Singleplayer.Entity;
using Planet.Tools;

namespace Planet.Service.Singleplayer.AITask
{
    public abstract class EntityAIBase : IEntityAIBase
    {
        protected IMob Mob;

        public virtual IEntityAIBase Initialize(IMob mob)
        {
            Mob = mob;
            return this;
        }

        public abstract bool ShouldExecute();

        protected EntityAIBase()
        {
        }

        /// <summary>
        /// A value each task sets in its constructor or Initialize; the base itself never reads it.
        /// </summary>
        public int MutexBits { get; set; }

        public virtual bool IsInterruptible
        {
            get
            {
                return true;
            }
        }

        public virtual bool ContinueExecuting()
        {
            return ShouldExecute();
        }

        public virtual void StartExecuting()
        {
        }

        public virtual void ResetTask()
        {
            SLogger.Log(SLogger.LogComponents.Mobs, () => "Reset " + this + " Mob.Id: " + Mob.Id);
            Mob.PathNavigate.ClearPathEntity();
        }

        public virtual void UpdateTask()
        {
        }
    }
}
