/*
 * Base class for passive mobs that can spawn at light levels 1 to 15. It becomes angry when given
 * a player as attack target and saves that anger as a short Angry tag of 1 or 0.
 */
using LibNbt.Tags;
using Planet.Model.Map;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Tools;

namespace Planet.Model.Singleplayer.Entity
{
    public abstract class PassiveMob : Mob, IPassiveMob
    {
        protected PassiveMob(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, ILivingEntityCompositor compositor) : base(map, toolsService, mobAiTaskFactory, compositor) {
        }

        public override int GetMinRequiredSpawnLight() {
            return 1;
        }

        public override void WriteEntity(NbtCompound nbtCompound) {
            base.WriteEntity(nbtCompound);
            nbtCompound.Tags.Add(new NbtShort("Angry", (byte)(IsAngry ? 1 : 0)));
        }

        public override void LoadEntity(NbtCompound entityTag) {
            base.LoadEntity(entityTag);
            // The Angry tag must exist; only a stored 1 restores anger.
            IsAngry = entityTag.Get<NbtShort>("Angry").Value == 1;
        }

        public override int GetMaxRequiredSpawnLight() {
            return 15;
        }

        public virtual bool IsAngry { get; set; }

        /// <summary>
        /// Only a player target sets anger; any other target, including null, leaves the current
        /// IsAngry value unchanged.
        /// </summary>
        public override ILivingEntity AttackTarget {
            set {
                if (value is ISingleplayerPlayer) {
                    IsAngry = true;
                }
                base.AttackTarget = value;
            }
        }   
    }
}
