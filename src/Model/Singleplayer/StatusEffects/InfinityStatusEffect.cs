/*
 * Base for permanent effects with no timer or level. SetActive toggles the subclass modifier
 * through OnEnable and OnDisable, only when the state actually changes, and then notifies the
 * entity. It reports level 0 with int.MaxValue ticks left and saves only its id and type name, so
 * loading has nothing to restore. Initialize must run before SetActive, since the entity is used
 * there.
 */
using System.Collections.Generic;
using LibNbt.Tags;
using Planet.Model.Singleplayer.Entity;
using protocol;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public abstract class InfinityStatusEffect : IStatusEffect
    {
        protected ILivingEntity LivingEntity;

        protected abstract pStatusEffectType EffectType { get; }

        public virtual bool IsInit { get; protected set; }

        public virtual bool Enable { get; protected set; }

        public IList<IReleasable> Release()
        {
            LivingEntity = null;
            // Returns null instead of a list of releasables.
            return null;
        }

        public pStatusEffect GetStatusEffect()
        {
            return new pStatusEffect{type = EffectType, level = 0, ticks_left = int.MaxValue};
        }

        public void Initialize(ILivingEntity entity)
        {
            LivingEntity = entity;
        }

        public void Reset()
        {
            
        }

        public virtual void LoadFromNBT(NbtCompound compound)
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        public virtual void SaveToNBT(List<NbtTag> nbtList)
        {
            var nbtCompound = new NbtCompound();
            nbtCompound.Tags.Add(new NbtInt("Id", (int)EffectType));
            nbtCompound.Tags.Add(new NbtString("Type", EffectType.ToString()));
            nbtList.Add(nbtCompound);
        }

        public void SetActive(bool isActive)
        {
            // The change check keeps OnEnable and OnDisable paired, so a modifier such as +3
            // attack is added and removed once per change.
            if (Enable != isActive)
            {
                Enable = isActive;
                if (Enable)
                {
                    OnEnable();
                }
                else
                {
                    OnDisable();
                }
                LivingEntity.UpdateStatusEffects();
            }
        }
    }
}
