/*
 * Holds the timed state shared by lasting effects: an optional EffectData with level, full
 * duration and ticks left. It reports that state as a pStatusEffect only while initialised and
 * active. It round-trips the state through NBT under Level, TicksLeft and Duration, where Duration
 * holds the tick count rather than the raw duration. Subclasses supply the tick handler and the
 * lifecycle.
 */
using System;
using System.Collections.Generic;
using LibNbt.Tags;
using Planet.Model.Singleplayer.Entity;
using Planet.Service.Tools;
using protocol;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public abstract class LastingStatusEffect : IStatusEffect
    {
        protected readonly IToolsService ToolsService;
        /// <summary>
        /// Null means no effect is running. Because it is a struct, it must be copied, changed and
        /// reassigned.
        /// </summary>
        protected EffectData? Data;

        protected abstract pStatusEffectType EffectType { get; }

        public bool Enable { get; protected set; }

        public abstract bool IsInit { get; }

        protected LastingStatusEffect(IToolsService toolsService)
        {
            ToolsService = toolsService;
        }

        public virtual IList<IReleasable> Release()
        {
            return new List<IReleasable>();
        }

        public pStatusEffect GetStatusEffect()
        {
            return IsInit && Data.HasValue ?
                new pStatusEffect { type = EffectType, level = Data.Value.Level, ticks_left = Data.Value.TicksLeft } : null;
        }

        public void LoadFromNBT(NbtCompound compound)
        {
            var level = compound.Get<NbtInt>("Level").Value;
            var ticksLeft = compound.Get<NbtInt>("TicksLeft").Value;
            // SaveToNBT stores DurationPerTicks here, so it is read back unchanged.
            var durationPerTicks = compound.Get<NbtInt>("Duration").Value;
            var effectData = new EffectData(durationPerTicks, level, ticksLeft);
            Data = effectData;
        }

        public abstract void Initialize(ILivingEntity entity);
        
        public abstract void Reset();

        public abstract void SetActive(bool isActive);

        public void SaveToNBT(List<NbtTag> nbtList)
        {
            // An idle effect writes no compound at all.
            if (Data.HasValue)
            {
                var nbtCompound = new NbtCompound();
                nbtCompound.Tags.Add(new NbtInt("Id", (int)EffectType));
                nbtCompound.Tags.Add(new NbtInt("Level", Data.Value.Level));
                nbtCompound.Tags.Add(new NbtInt("TicksLeft", Data.Value.TicksLeft));
                nbtCompound.Tags.Add(new NbtInt("Duration", Data.Value.DurationPerTicks));
                nbtCompound.Tags.Add(new NbtString("Type", EffectType.ToString()));
                nbtList.Add(nbtCompound);
            }
        }

        protected abstract void TimeControllerOnTick();

        protected struct EffectData
        {
            public int DurationPerTicks;
            public int Level;
            public int TicksLeft;

            public EffectData(StatusEffectData data)
            {
                // Duration 30 gives DurationPerTicks 601 and TicksLeft 600. The extra tick makes
                // elapsed time (DurationPerTicks - TicksLeft) start at 1.
                DurationPerTicks = data.Duration * 20+1;
                Level = data.Level;
                TicksLeft = DurationPerTicks - 1;
            }

            public EffectData(int durationsPerTicks, int level, int tickLeft)
            {
                DurationPerTicks = durationsPerTicks;
                Level = level;
                TicksLeft = tickLeft;
            }

            /// <summary>
            /// Returns true on the call that brings TicksLeft to 0 or below, so 600 ticks left end
            /// on the 600th call.
            /// </summary>
            public bool Tick()
            {
                TicksLeft -= 1;
                return TicksLeft <= 0;
            }
        }
    }
}
