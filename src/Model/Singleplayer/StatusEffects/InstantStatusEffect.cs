/*
 * Base for one-shot effects from eating or splashing. Subclasses act only in Eat and ApplySplash.
 * Nothing is ticked, reported or saved: GetStatusEffect returns null, and the NBT, Reset and
 * SetActive members do nothing. Initialize must bind the entity first, because both actions use
 * LivingEntity.
 */
using System.Collections.Generic;
using LibNbt.Tags;
using Planet.Model.Singleplayer.Entity;
using protocol;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public abstract class InstantStatusEffect : IEatStatusEffect, ISplashStatusEffect
    {
        protected ILivingEntity LivingEntity;


        protected abstract pStatusEffectType EffectType { get; }

        public bool Enable { get; protected set; }

        public virtual bool IsInit => LivingEntity != null;

        public virtual IList<IReleasable> Release()
        {
            LivingEntity = null;
            // Returns an empty list, never null.
            return new List<IReleasable>();
        }

        public virtual pStatusEffect GetStatusEffect()
        {
            return null;
        }

        public virtual void Initialize(ILivingEntity entity)
        {
            LivingEntity = entity;
        }

        public void LoadFromNBT(NbtCompound compound)
        {
        }

        public void Reset()
        {
        }

        public void SaveToNBT(List<NbtTag> nbtList)
        {
        }

        public virtual void SetActive(bool isActive)
        {
        }

        public abstract void Eat(int id, int metadata);

        public abstract void ApplySplash(int metadata, float distance);
    }
}
