/*
 * Base class for living singleplayer entities: it keeps health, movement and attack modifiers and
 * target references, and reaches its breath, burning, status-effect and cactus components through
 * a compositor on every access. The constructor hooks the breath and burning events, and health
 * lost to breath becomes drown damage. Initialize, Enable and Disable pass on to burning and to
 * the status-effect processors. Saving writes health, breath, burning and each effect to NBT, and
 * loading restores them. Release unhooks the handlers, adds the compositor to the returned release
 * list and nulls it, so no component property may be read afterwards.
 */
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Singleplayer.ActionProcessor;
using Planet.Service.Singleplayer.Components;

namespace Planet.Model.Singleplayer.Entity
{
	using System;
	using System.Collections.Generic;
	using LibNbt.Tags;
	using Service.Tools;
	using protocol;
	using StatusEffects;
	using Tools.Map;
	using Planet.Model.Map;
	using Uniject.Interface;
	using UnityEngine;

	public abstract class LivingEntity : SingleplayerEntity, ILivingEntity
	{
		public event Action<long> BurningStatusChange; // (Id)
		public event Action<long, pStatusEffects> StatusEffectsUpdated; // (Id, pStatusEffects)
		public event Action<long, int, ISingleplayerEntity, pDamageType> ReceiveDamage; // (Id, damage, source, DamageType)

		/// <summary>
		/// Высота сущности в блоках.
		/// </summary>
		public override float Height { get { return 1.8f; } }

		/// <summary>
		/// Ширина сущности в блоках.
		/// </summary>
		public override float Width { get { return 0.6f; } }

		/// <summary>
		/// The component is looked up in the compositor on each read, not cached.
		/// </summary>
		public ISingleplayerBreath Breath { get { return Compositor.GetComponent<SingleplayerBreath>(); } }

		private float _health;

		public float Health
		{
			get { return _health; }
			set
			{
				// The early return compares against the unclamped value. Setting 25 when health is
				// already 20 with MaxHealth 20 still passes, clamps back to 20 and calls
				// OnHealthsChanged.
				if (Math.Abs(_health - value) < 0.0001f) return;
				_health = MathU.Clamp(value, 0f, MaxHealth);
				OnHealthsChanged();
			}
		}

		public virtual bool IsAfraidOfSunlight { get { return false; } }

		/// <summary>
		/// The result is MoveSpeed scaled by the modifier, which the constructor creates as
		/// Value(1).
		/// </summary>
		public virtual float Speed { get { return MoveSpeed * SpeedModifier.Result; } }

		public IValue SpeedModifier { get; protected set; }

		public IValue JumpHeightModifier { get; protected set; }

		public IValue DamageModifier { get; protected set; }

		public IValue AttackPoints { get; protected set; }

		protected virtual int BaseAttack { get { return 0; } }

		/// <summary>
		/// Reads the field directly, and zero health counts as dead.
		/// </summary>
		public bool IsAlive { get { return _health > 0; } }

		protected ILivingEntityCompositor Compositor;

		public IStatusEffectFactory StatusEffectsFactory { get { return Compositor.GetComponent<StatusEffectFactory>(); } }

		public ISingleplayerBurning Burning { get { return Compositor.GetComponent<SingleplayerBurning>(); } }

		public ICactusCollision CactusCollision { get { return Compositor.GetComponent<CactusCollision>(); } }

		public override bool CanBeCollidedWith { get { return Health > 0; } }

		public override bool CanBePushed { get { return Health > 0; } }

		public virtual bool IsBurning
		{
			get { return Burning.IsBurning; }
			set
			{
				Burning.IsBurning = value;
			}
		}

		public abstract float MaxHealth { get; }

		/// <summary>
		/// Можно ли дропнуть с игрока редкие предметы. Чтобы дропать, игрок должен быть убит игроком.
		/// </summary>
		protected bool CanDropRareItems { get { return TicksLeftBeforeAttakerReset > 0; } }

		/// <summary>
		/// CanDropRareItems is true only while this stays positive. Within this class only
		/// subclasses can write it.
		/// </summary>
		public long TicksLeftBeforeAttakerReset { get; protected set; }

		/// <summary>
		/// One block plus the modifier, which starts as Value(0).
		/// </summary>
		public float MaxJumpHeight { get { return 1f + JumpHeightModifier.Result; } }

		/// <summary>
		/// BaseAttack is virtual and is read here, during base construction, so overrides run
		/// before the subclass constructor body. They must not rely on subclass fields.
		/// </summary>
		protected LivingEntity(IMap map, IToolsService toolsService, ILivingEntityCompositor compositor)
			: base(map, toolsService)
		{
			Compositor = compositor;

			SpeedModifier = new Value(1);

			JumpHeightModifier = new Value(0);
			JumpHeightModifier.ChangeValue += JumpHeightModifierOnChangeValue;

			AttackPoints = new Value(BaseAttack);

			DamageModifier = new Value(1);

			Breath.Initialize(this, RespirationLevel);
			Breath.ChangeBreathState += BreathOnChangeBreathState;
			Breath.ChangeAirLevel += BreathOnChangeAirLevel;
			Breath.ChangeHealth += BreathOnChangeHealth;

			// The handler is attached before Initialize, so a burning change raised during
			// initialization would already be forwarded.
			Burning.ChangeBurning += OnBurningChanged;
			Burning.Initialize(this);
		}

		protected int RespirationLevel { get { return 1; } }

		protected virtual void BreathOnChangeHealth(int diff)
		{
			// Breath reports health change as an int, and it is routed through DamageEntity as
			// drowning with no source entity.
			DamageEntity(diff, pDamageType.DROWN, null);
		}

		protected virtual void BreathOnChangeAirLevel(int airLevel) { }

		protected virtual void BreathOnChangeBreathState(bool isUnderwater) { }

		protected virtual float KnockbackResistance { get { return 0f; } }

		public override void WriteEntity(NbtCompound nbtCompound)
		{
			base.WriteEntity(nbtCompound);
			// Health is truncated to a short, so 17.6 is saved as 17.
			nbtCompound.Tags.Add(new NbtShort("Health", (short)Health));

			Breath.SaveToNbt(nbtCompound.Tags);
			Burning.SaveToNbt(nbtCompound.Tags);
			var allStatusEffects = StatusEffectsFactory.GetAllProcessors<IStatusEffect>();

			// The list is typed as compounds, and each effect appends its own entries to it.
			var statusEffectsTag = new NbtList("StatusEffects", new List<NbtTag>(), NbtTagType.TAG_Compound);

			foreach (var statusEffect in allStatusEffects)
			{
				statusEffect.SaveToNBT(statusEffectsTag.Tags);
			}
			nbtCompound.Tags.Add(statusEffectsTag);
		}

		public override void LoadEntity(NbtCompound entityTag)
		{
			base.LoadEntity(entityTag);
			// Assigned through the setter, so the loaded value is clamped to MaxHealth and may
			// trigger OnHealthsChanged.
			Health = entityTag.Get<NbtShort>("Health").Value;

			Breath.LoadFromNbt(entityTag);
			Burning.LoadFromNbt(entityTag);

			// If the check fails, no status effects are restored.
			if (entityTag.Contains<NbtList>("/StatusEffects"))
			{
				var statusEffectsTag = entityTag.Get<NbtList>("StatusEffects");

				for (int i = 0; i < statusEffectsTag.Tags.Count; ++i)
				{
					var statusEffectType = statusEffectsTag.Tags[i] as NbtCompound;
					// The stored int is cast to the enum, and the enum name is the factory key.
					// Ids that have no processor are skipped by the null check below.
					var statusEffectId = (pStatusEffectType)statusEffectType.Get<NbtInt>("Id").Value;

					var statusEffect = StatusEffectsFactory.GetProcessor<IStatusEffect>(statusEffectId.ToString());
					if (statusEffect != null)
					{
						statusEffect.LoadFromNBT(statusEffectType);
						statusEffect.Initialize(this);
					}
				}
			}
		}

		/// <summary>
		/// Only living entities are persisted, which matches the health reset to zero on Release.
		/// </summary>
		public override bool NeedToBeSave()
		{
			return IsAlive;
		}

		public override void Initialize(long id, Vector3 position, float rotation, pMapEntityType mapEntityType, bool isSurvival)
		{
			base.Initialize(id, position, rotation, mapEntityType, isSurvival);
			// Burning is initialized again here, after the constructor call, now that base
			// initialization has set the entity up.
			Burning.Initialize(this);

			var statusEffects = StatusEffectsFactory.GetAllProcessors<IStatusEffect>();
			foreach (var statusEffect in statusEffects)
			{
				statusEffect.Initialize(this);
			}
		}

		protected override void Enable()
		{
			base.Enable();
			Burning.Enable();

			// Every processor is activated, then one snapshot of the current effects is published.
			var statusEffects = StatusEffectsFactory.GetAllProcessors();
			foreach (var statusEffect in statusEffects)
			{
				statusEffect.SetActive(true);
			}

			UpdateStatusEffects();
		}

		protected override void Disable()
		{
			base.Disable();
			Burning.Disable();

			var statusEffects = StatusEffectsFactory.GetAllProcessors();
			foreach (var statusEffect in statusEffects)
			{
				statusEffect.SetActive(false);
			}
		}

		public virtual void UpdateStatusEffects()
		{
			// Only enabled processors that return a non-null effect are included. An empty set is
			// still sent.
			pStatusEffects effects = new pStatusEffects();

			var allStatusEffects = StatusEffectsFactory.GetAllProcessors();

			foreach (var statusEffect in allStatusEffects)
			{
				if (!statusEffect.Enable)
					continue;

				var effect = statusEffect.GetStatusEffect();

				if (effect != null)
				{
					effects.status_effects.Add(effect);
				}
			}

			this.OnStatusEffectsUpdated(effects);
		}

		public virtual ILivingEntity RevengeTarget { get; set; }

		public virtual ILivingEntity AttackTarget { get; set; }

		/// <summary>
		/// Сброс параметров энтити - хп, бег и т.д.
		/// </summary>
		public void Reset()
		{
			// Writes the field directly, bypassing the setter's clamping and OnHealthsChanged.
			_health = MaxHealth;
			IsBurning = false;
		}

		/// <summary>
		/// Handlers are removed and the entity is disabled while the compositor still exists.
		/// Nulling it last means any later component access fails.
		/// </summary>
		public override IList<IReleasable> Release()
		{
			JumpHeightModifier.ChangeValue -= JumpHeightModifierOnChangeValue;

			Disable();
			BurningStatusChange = null;
			ReceiveDamage = null;
			var lst = base.Release();

			Breath.ChangeBreathState -= BreathOnChangeBreathState;
			Breath.ChangeAirLevel -= BreathOnChangeAirLevel;
			Breath.ChangeHealth -= BreathOnChangeHealth;

			Burning.ChangeBurning -= OnBurningChanged;

			lst.Add(Compositor);
			Compositor = null;

			// The setter makes IsAlive false, so NeedToBeSave and OnEntityUpdate treat the entity
			// as dead.
			Health = 0;

			return lst;
		}

		public void AddVelocity(float x, float y, float z)
		{
			MovingEntityComponent.Motion = new Vector3(MovingEntityComponent.Motion.x + x, MovingEntityComponent.Motion.y + y,
				MovingEntityComponent.Motion.z + z);
		}

		public void ApplyEntityCollision(ILivingEntity entity)
		{
			if (entity == null) return;
			float d0 = entity.Position.x - Position.x;
			float d1 = entity.Position.z - Position.z;
			// The larger horizontal axis gap, not the true distance, sets the push. Entities
			// closer than 0.01 on both axes are not pushed.
			float d2 = MathU.Max(MathU.Abs(d0), MathU.Abs(d1));
            
			if (d2 >= 0.01f)
			{
				// Example: offsets 0.5 and 0.2 give d2 = sqrt(0.5) ≈ 0.707. The direction becomes
				// (0.707, 0.283), the multiplier 1/0.707 is clamped to 1, and after the 0.05 scale
				// the push is about (0.035, 0.014).
				d2 = MathU.Sqrt(d2);
				d0 /= d2;
				d1 /= d2;
				float pressureMultiplier = 1f / d2;

				if (pressureMultiplier > 1f)
				{
					pressureMultiplier = 1f;
				}

				d0 *= pressureMultiplier;
				d1 *= pressureMultiplier;
				d0 *= 0.05f;
				d1 *= 0.05f;

				// Players are never pushed here. Each non-player side gets an equal and opposite
				// horizontal impulse with no vertical part.
				if (!(this is ISingleplayerPlayer))
				{
					AddVelocity(-d0, 0.0f, -d1);
				}

				if (!(entity is ISingleplayerPlayer))
				{
					entity.AddVelocity(d0, 0.0f, d1);
				}
			}
		}

		public void ApplySplashStatusEffects(int metadata, float distance, List<pStatusEffectType> effects)
		{
			foreach (var type in effects)
			{
				var statusEffect = StatusEffectsFactory.GetProcessor<ISplashStatusEffect>(type.ToString());

				if (statusEffect != null)
				{
					// Effects are initialized and activated lazily on their first splash, and
					// later splashes reuse them.
					if (!statusEffect.IsInit)
					{
						statusEffect.Initialize(this);
						statusEffect.SetActive(true);
					}
					statusEffect.ApplySplash(metadata, distance);
				}
			}
		}

        public void CollideWithEntity(ILivingEntity entity)
        {
            // The collision math runs from the other entity's side, with this entity passed as its
            // partner.
            entity.ApplyEntityCollision(this);
        }

        public virtual void EatGrassBonus() { }

        public Vector3 GetForward()
        {
            // Rotation is treated as Euler angles in degrees, and Unity's forward (0,0,1) is
            // rotated by it.
            var forward = Quaternion.Euler(Rotation) * Vector3.forward;
            return forward;
        }

        public void SetForwardByAngles(Vector3 eulerAgnles)
        {
            Rotation = eulerAgnles;
        }

        public void SetForward(Vector3 forward)
        {
            // LookRotation assumes up as world up, so roll is dropped from the stored angles.
            Rotation = Quaternion.LookRotation(forward).eulerAngles;
        }

        public bool IsWithinHomeDistance(int x, int y, int z)
        {
            // Every position is treated as within home distance.
            return true;
        }

        public bool IsWithinHomeDistance(Vector3i position)
        {
            return this.IsWithinHomeDistance(position.X, position.Y, position.Z);
        }

        public virtual bool CanSeeTarget(ILivingEntity targetEntity)
        {
            // The target is visible unless its invisibility processor reports active.
            bool invisibilityResult = !targetEntity.StatusEffectsFactory.GetProcessor<InvisibilityStatusEffect>(pStatusEffectType.INVISIBILITY.ToString()).IsActive;
            return invisibilityResult;
        }

		protected virtual void OnHealthsChanged() { }
		protected virtual void OnBurningChanged()
		{
			if (BurningStatusChange != null) BurningStatusChange(Id);
		}

		protected override void OnEntityUpdate()
		{
			// Dead or disabled entities skip the base update as well as breathing.
			if (!IsAlive || !Enabled) return;

			base.OnEntityUpdate();
			// Breath samples the block at head height: y 64.3 plus Height 1.8 gives 66.1,
			// truncated to 66.
			Breath.UpdateTick(new Vector3i(Position3I.X, (int)(Position.y + Height), Position3I.Z));
		}

		protected virtual void OnReceiveDamage(long id, int damage, ISingleplayerEntity source, pDamageType type)
		{
			if (this.ReceiveDamage != null)
			{
				this.ReceiveDamage(id, damage, source, type);
			}
		}

		protected virtual void OnStatusEffectsUpdated(pStatusEffects effects)
		{
			if (this.StatusEffectsUpdated != null)
			{
				this.StatusEffectsUpdated(this.Id, effects);
			}
		}

		protected virtual void JumpHeightModifierOnChangeValue() { }

		public virtual float GetBlockPathWeight(int x, int y, int z)
		{
			// Every block has equal path weight unless a subclass overrides this.
			return 0f;
		}
	}
}
