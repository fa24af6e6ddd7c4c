/*
 * Adds survival rules to the singleplayer player: damage passes through armor and absorption, and
 * hunger and breath drive health and oxygen changes. Each change of absorption, oxygen or health
 * is pushed to the client as a player-info event. Hunger is a compositor component whose
 * ChangeHealth callback heals or starves the player. The bed service supplies the spawn point used
 * by Respawn. When the spawn chunk is not loaded yet, respawn waits for the chunk provider's
 * ChunkSet event, then moves the player and posts the new position on the main thread.
 */
using LibNbt.Tags;
using Planet.Controller;
using Planet.Enums;
using Planet.Enums.Thread;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer.Entity.Breeding;
using Planet.Model.Singleplayer.Food;
using Planet.Model.Singleplayer.StatusEffects;
using Planet.Service.ChunkContent;
using Planet.Service.Network;
using Planet.Service.Singleplayer;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Tools;
using Planet.Tools.Map;
using protocol;
using System;
using System.Collections.Generic;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.Entity.Player {
	public class SurvivalSingleplayerPlayer : SingleplayerPlayer, ISurvivalSingleplayerPlayer{
		public event Action Respawned;

		private const int MaxArmorValue = 25;

		private float _absorption;
		private readonly Vector3 _positionOffset = new Vector3(0.5f, 0.5f, 0.5f);
		private IBedService _bedService;
		private readonly IThreadController _threadController;

		/// <summary>
		/// Shows that we have remaining damage from previous armor calculations.
		/// Value range is from 0 to 24.
		/// </summary>
		private int _carryoverDamage;

		public SurvivalSingleplayerPlayer(IPlayer player, IMap map, IToolsService toolsService, IProcessEventService processEventService, IChunkContentProvider chunkContentProvider, IBedService bedService, ILivingEntityCompositor compositor, IThreadController threadController) :
			base(player, map, toolsService, processEventService, chunkContentProvider, compositor) {
			Hunger.ChangeHealth += HungerOnChangeHealth;
			Hunger.Initialize(this);
			_bedService = bedService;
			_threadController = threadController;
			_bedService.Initialize(this);
		}

		public float Absorption {
			get { return _absorption; }
			// Every assignment sends the value, truncated to an int, to the client, and that
			// includes the assignment made during LoadEntity.
			set {
				_absorption = value;
				var playerInfo = EventServiceFactory.CreatePlayerInfo();
				playerInfo.absorption = (int) _absorption;
				ProcessEventService.ProcessMyPlayerUpdatedEvent(playerInfo);
			}
		}

		public ISingleplayerHunger Hunger { get { return Compositor.GetComponent<SingleplayerHunger>(); } }

		#region Breath

		protected override void BreathOnChangeAirLevel(int airLevel) {
			var eventInfo = EventServiceFactory.CreatePlayerInfo();
			eventInfo.oxygen_points = airLevel;
			ProcessEventService.ProcessMyPlayerUpdatedEvent(eventInfo);
		}

		protected override void BreathOnChangeBreathState(bool isUnderwater) {
			var eventInfo = EventServiceFactory.CreatePlayerInfo();
			eventInfo.oxygen_points = Breath.OxygenPoints;
			ProcessEventService.ProcessMyPlayerUpdatedEvent(eventInfo);
		}

		#endregion

		public override void SetPositionAndBounds(Vector3 position) {
			// The distance is measured from the old Position, so it has to reach Hunger before the
			// base call replaces that position.
			Hunger.Moved((Position - position).magnitude);
			base.SetPositionAndBounds(position);
		}

		public override IList<IReleasable> Release() {
			var res = base.Release();
			res.Add(_bedService);
			_bedService = null;
			return res;
		}

		public override void DamageEntity(float damage, pDamageType type, ISingleplayerEntity source = null) {
			if (!IsAlive || IsGodMode) return;

			// Non-generic damage goes through armor and absorption first; the modifier then scales
			// it and the cast truncates it. For example, 2.9 after scaling removes 2 health, and
			// health never drops below 0.
			var hpDamage = (int) ((type != pDamageType.GENERIC ? ApplyArmorCalculations(damage) : damage) * DamageModifier.Result);
			Health = (short) MathU.Max(0, Health - hpDamage);

			Hunger.Punch();

			// A damaging entity other than the player becomes the revenge target for 100 ticks,
			// passes its fire on to the player and is reported as the attacker.
			long? attackerId = null;
			if (source != null && source != this) {
				var livingEntity = source as ILivingEntity;
				if (livingEntity != null && livingEntity.IsBurning) {
					IsBurning = true;
				}
				RevengeTarget = livingEntity;
				TicksLeftBeforeAttakerReset = 100;
				attackerId = source.Id;
			}

			OnDamagePlayer(attackerId, type);

			// At zero health, breath and hunger start over.
			if (Health <= 0) {
				Breath.Reset();
				Hunger.Reset();
			}
		}

		protected override void OnEntityUpdate() {
			base.OnEntityUpdate();
			// The revenge target is dropped as soon as it dies, or when the 100-tick countdown set
			// by DamageEntity reaches zero.
			if (RevengeTarget != null) {
				if (!RevengeTarget.IsAlive) {
					RevengeTarget = null;
				}
				if (TicksLeftBeforeAttakerReset > 0) {
					--TicksLeftBeforeAttakerReset;
					if (TicksLeftBeforeAttakerReset == 0) {
						RevengeTarget = null;
					}
				}
			}
		}

		#region Load\Save

		public override void LoadEntity(NbtCompound entityTag) {
			base.LoadEntity(entityTag);
			Hunger.LoadFromNbt(entityTag);
			Absorption = entityTag.Get<NbtShort>("Absorption").Value;
			IsBurning = (entityTag.Get<NbtByte>("Fire").Value == 1);

			// SpawnPos is optional. Without it, SpawnPosition keeps its previous value, and if
			// that is null CorrectPosition falls back to the default spawn.
			if (entityTag.Tags.Exists(t => t.Query<NbtList>("/SpawnPos") != null)) {
				var spawnPos = entityTag.Get<NbtList>("SpawnPos");
				var x = spawnPos.Get<NbtFloat>(0).Value;
				var y = spawnPos.Get<NbtFloat>(1).Value;
				var z = spawnPos.Get<NbtFloat>(2).Value;
				SpawnPosition = new Vector3(x, y, z);
			}
		}

		public override void WriteEntity(NbtCompound nbtCompound) {
			base.WriteEntity(nbtCompound);
			nbtCompound.Tags.Add(new NbtShort("Absorption", (short) Absorption));
			nbtCompound.Tags.Add(new NbtByte("Fire", (byte) (IsBurning ? 1 : 0)));

			Hunger.SaveToNbt(nbtCompound.Tags);

			// Only a spawn position that has been set is written, which matches the optional read
			// in LoadEntity.
			if (SpawnPosition != null) {
				var position = SpawnPosition.Value;
				nbtCompound.Tags.Add(new NbtList("SpawnPos", CreateFloatNbtList(new[] { position.x, position.y, position.z }).Tags, NbtTagType.TAG_Compound));
			}
		}

		#endregion

		#region Food

		public void Eat(short id, short itemDamage, List<pStatusEffectType> effects) {
			Hunger.Eat(id);
			// A null list only feeds hunger, and an empty list resets every status effect.
			// Otherwise each listed effect processor is initialized and activated on first use,
			// then fed the item.
			if (effects == null) return;
			if (effects.Count == 0) {
				var allStatusEffects = StatusEffectsFactory.GetAllProcessors();
				foreach (var statusEffect in allStatusEffects) {
					statusEffect.Reset();
				}
				UpdateStatusEffects();
			} else {
				foreach (var type in effects) {
					var statusEffect = StatusEffectsFactory.GetProcessor<IEatStatusEffect>(type.ToString());
					if (!statusEffect.IsInit) {
						statusEffect.Initialize(this);
						statusEffect.SetActive(true);
					}
					statusEffect.Eat(id, itemDamage);
				}
			}
		}

		public Vector3? Respawn() {
			Vector3? positionCorrection = null;
			Reset();
			SingleplayerInventory.Clear();
			var mapPosition = Chunk.ToChunkPosition(Vector3i.Unity2MapPosition(CurrentSpawnPosition));
			// A stub chunk is not loaded yet, so correction waits for OnChunkCreated and null is
			// returned. Otherwise the player is moved now and the position is returned without
			// sending an event.
			if (Map.GetChunk(mapPosition).IsStub) {
				ChunkContentProvider.ChunkSet += OnChunkCreated;
			} else {
				positionCorrection = CorrectPosition(false);
			}
			OnRespawn();
			return positionCorrection;
		}

		#endregion

		private void HungerOnChangeHealth(int diff) {
			// A positive diff heals exactly one point whatever its size, capped at MaxHealth. A
			// zero or negative diff becomes starving damage of the same magnitude, applied only
			// while health is above 1.
			if (diff > 0) {
				if (Health < MaxHealth) {
					Health = (short) MathU.Clamp(Health + 1, 0f, MaxHealth);
					ProcessEventService.ProcessMyPlayerUpdatedEvent(new pPlayer {
						health = (int) Health
					});
				}
			} else if (Health > 1) {
				DamageEntity(diff*(-1), pDamageType.STARVING);
			}
		}

		private void OnChunkCreated(IChunk chunk) {
			// Only the chunk holding the spawn point ends the wait, and the handler then
			// unsubscribes so that it runs once.
			if (chunk.Position == Chunk.ToChunkPosition(Vector3i.Unity2MapPosition(CurrentSpawnPosition))) {
				CorrectPosition(true);
				ChunkContentProvider.ChunkSet -= OnChunkCreated;
			}
		}

		private void OnRespawn() {
			if (Respawned != null) {
				Respawned();
			}
		}

		/// <summary>
		/// Worked example with armor value 5, no carryover and 1 absorption: a hit of 4 gives 4 *
		/// 20 = 80, so 80 / 25 = 3 damage with 5 carried over. Absorption then falls to 0 and 3 - 1
		/// = 2 reaches health. The carryover stays below 25 and is added to the next hit.
		/// </summary>
		private float ApplyArmorCalculations(float damage) {
			//Understand, how much HP protects our armor vs current hit
			var armorAbsorption = MaxArmorValue - SingleplayerInventory.TotalArmorValue;

			//We get the total HP that our armor blocks
			var totalDamageProtect = damage * armorAbsorption + _carryoverDamage;

			//Damage our armor
			SingleplayerInventory.DamageArmor((int) damage);

			//We glance at how much inflicts damage our secondary HP
			damage = (short) (totalDamageProtect / MaxArmorValue);

			//We take remain damage for next calculation
			_carryoverDamage = (int) (totalDamageProtect % MaxArmorValue);

			//Save our current absorption for future calculation
			var absorb = Absorption;

			Absorption = MathU.Clamp(Absorption - damage, 0, 20f);

			//When the damage does not pass through the absorption
			damage = MathU.Clamp(damage - absorb, 0, MaxHealth);
			return damage;
		}

		private Vector3? CorrectPosition(bool sendEvent) {
			// Without a bed spawn, the default spawn is corrected; otherwise the bed service picks
			// the spot. The half-block offset centres the player on that block.
			var position = (SpawnPosition == null ? GetCorrectedPosition(DefaultSpawnPosition) : _bedService.GetCorrectedSpawnPosition()) + _positionOffset;
			SetPositionAndBounds(position);
			var localPosition = Chunk.ToLocalPosition(position);
			// Only the delayed path from OnChunkCreated sends an event, and it is queued to the
			// main thread rather than sent directly.
			if (sendEvent) {
				_threadController.AddTaskToMainThread(() => ProcessEventService.ProcessPositionChangedEvent(new pMapPosition {
					chunk_position = new pChunkPosition { x = ChunkPosition.X, z = ChunkPosition.Z },
					pitch = (int) (Rotation.x * 0.71147174f),
					yaw = (int) (Rotation.y * 0.71147174f),
					x = localPosition.x,
					y = localPosition.y,
					z = localPosition.z
				}), false, TaskType.Default);
			}
			return position;
		}
	}
}
