/*
 * Keeps an animal's two breeding timers, both counted down once per enabled tick: InLove, which
 * feeding sets, and MateCooldown, which mating starts. Changes that clients need are reported
 * through SendBreedingStats as a map entity update carrying the hunger flag, the in-love flag or
 * both. The owner must be set through Initialize before any member that reads it runs.
 */
using LibNbt.Tags;
using Planet.Model.Map;
using Planet.Model.Map.Item;
using Planet.Service.Network;
using Planet.Service.Singleplayer.Components;
using protocol;
using System.Collections.Generic;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.Entity.Breeding {
	public class SingleplayerBreeding : ISingleplayerBreeding{
		private readonly IProcessEventService _processEventService;
		private IAgeableEntity _owner;
		protected short MateCooldown;

		public bool Enabled { get; protected set; }
		public short InLove { get; set; }
		/// <summary>
		/// An animal counts as hungry unless it is in love and not a child. Being in love needs
		/// remaining love ticks and no active mate cooldown.
		/// </summary>
		public bool IsHunger { get { return !IsInLove || _owner.Age.GrowingAge > 0; } }
		public bool IsInLove { get { return InLove > 0 && !(MateCooldown > 0); } }

		public SingleplayerBreeding(IProcessEventService processEventService) {
			_processEventService = processEventService;
		}

		#region Component

		public void Initialize(ILivingEntity owner) {
			_owner = (IAgeableEntity)owner;
		}
		
		public IList<IReleasable> Release() {
			_owner = null;
			return null;
		}

		#endregion

		public bool CanMateWith(IAgeableEntity animal) {
			// Mates must be two different entities of the same type that are both in love, and
			// being in love already excludes any animal in cooldown.
			return animal != _owner && animal.EntityType == _owner.EntityType && IsInLove && animal.Breeding.IsInLove;
		}

		public bool Eat(ItemStack item) {
			var eat = false;
			// Feeding only starts love for an adult (GrowingAge exactly zero) that is neither in
			// love nor cooling down; otherwise the item is not eaten and false is returned.
			if(_owner.Age.GrowingAge == 0 && InLove <= 0 && MateCooldown <= 0) {
				InLove = 600;
				eat = true;
				SendBreedingStats(IsHunger, IsInLove);
			}
			return eat;
		}

		public bool IsBreedingItem(ItemStack itemStack) {
			return _owner.LuringItems.Contains(itemStack.Item.Id);
		}

		public void LoadFromNbt(NbtCompound compound) {
			InLove = compound.Get<NbtShort>("InLove").Value;
			MateCooldown = compound.Get<NbtShort>("MateCountdown").Value;
		}

		public void ResetInLove() {
			if (InLove > 0) {
				InLove = 0;
				SendBreedingStats(IsHunger, IsInLove);
			}
		}

		public void SaveToNbt(List<NbtTag> tags) {
			tags.Add(new NbtShort("InLove", InLove));
			tags.Add(new NbtShort("MateCountdown", MateCooldown));
		}

		public void SetActive(bool isActive) {
			// Only a real change of state does anything. On enabling, hunger is always sent, but
			// the love flag is sent only when love ticks remain, and the two go out as separate
			// events.
			if(Enabled != isActive) {
				Enabled = isActive;
				if (Enabled) {
					SendBreedingStats(IsHunger, null);
					if (InLove > 0) {
						SendBreedingStats(null, IsInLove);
					}
				}
			}
		}

		public void StartCooldown() {
			InLove = 0;
			// Mating clears love and blocks it for 6000 ticks, during which Eat refuses to start
			// love again.
			MateCooldown = 6000;
			SendBreedingStats(IsHunger, IsInLove);
		}

		public void UpdateTick() {
			if(!Enabled) return;
			// Each timer decrements once per enabled tick and reports only on the tick it reaches
			// zero; love that runs out makes the animal hungry again.
			if(InLove > 0 && --InLove <= 0) {
				SendBreedingStats(IsHunger, IsInLove);
			}
			if (MateCooldown > 0 && --MateCooldown <= 0) {
				SendBreedingStats(IsHunger, null);
			}
		}

		private void SendBreedingStats(bool? isHunger, bool? isInLove) {
			var position = Chunk.ToLocalPosition(_owner.ChunkPosition, _owner.Position);
			var @event = EventServiceFactory.CreateMapEntityUpdatedEvent(_owner.Id, _owner.SingleplayerEntityType, _owner.ChunkPosition, position, _owner.GetCurrentRotationY(), 0, false);
			// A null flag leaves that field out of the event, so callers can report just one of
			// the two states.
			if (isHunger != null) {
				EventServiceFactory.SpecifyHunger(@event, (bool)isHunger);
			}
			if (isInLove != null) {
				EventServiceFactory.SpecifyIsInLove(@event, (bool)isInLove);
			}
			_processEventService.ProcessMapEntityUpdatedEvent(@event);
		}
	}
}
