/*
 * Tracks an entity's oxygen as it moves between water, solid blocks and open air, counting ticks
 * in one shared duration counter. Each UpdateTick first classifies the block at the given
 * position. Under water it drains oxygen and then raises ChangeHealth; inside a solid block it
 * raises ChangeHealth directly. Oxygen starts at 10, falls toward 0 and returns to 10 on reaching
 * air. Subscribers receive air-level, breath-state and health changes as events.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.Components;
using Planet.Tools.Map;
using LibNbt.Tags;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.Entity {
	public class SingleplayerBreath : ISingleplayerBreath {
		private const int DamageDurationPerTicks = 20;
		private const int DurationOxygenByLevel = 30;
		private int _duration;
		private IMap _map;
		private ILivingEntity _owner;
		private int _respirationLevel;
		protected bool IsImmunity;
		protected bool IsUnderBlocks;

		public event Action<int> ChangeAirLevel;
		public event Action<bool> ChangeBreathState;
		public event Action<int> ChangeHealth;

		public bool IsUnderwater { get; private set; }
		public int OxygenPoints { get; protected set; }

		public SingleplayerBreath(IMap map) {
			_map = map;
			OxygenPoints = 10;
		}

		#region Component

		public void Initialize(ILivingEntity owner) {
			_owner = owner;
		}

		public void AtAir() {
			if(IsUnderwater || IsUnderBlocks) {
				IsUnderwater = false;
				IsUnderBlocks = false;
				OxygenPoints = 10;
				_duration = 0;
				OnChangeBreathState(IsUnderwater);
			}
		}

		public void AtWater() {
			if(!IsUnderwater) {
				IsUnderwater = true;
				IsUnderBlocks = false;
				OnChangeBreathState(IsUnderwater);
			}
		}

		/// <summary>
		/// When a level is given, an entity whose loaded oxygen is not full resumes the underwater
		/// state, unless it is immune.
		/// </summary>
		public void Initialize(ILivingEntity owner, int level) {
			Initialize(owner);
			_respirationLevel = level;

			if(OxygenPoints != 10 && !IsImmunity) AtWater();
		}

		public void LoadFromNbt(NbtCompound compound) {
			OxygenPoints = compound.Get<NbtByte>("Oxygen").Value;
		}

		public void Reset() {
			AtAir();
		}

		public void SaveToNbt(List<NbtTag> tags) {
			tags.Add(new NbtByte("Oxygen", (byte) OxygenPoints));
		}

		public void SetDrownImmunity(bool isImmunity) {
			IsImmunity = isImmunity;
			if(IsUnderwater && IsImmunity) AtAir();
		}

		public void UpdateTick(Vector3i position) {
			CheckPosition(position);
			// With respiration level 1, one oxygen point goes every 30 ticks, so 10 points last
			// 300 ticks. Once oxygen is at zero, ChangeHealth is raised with 2 every 20 ticks.
			// Inside a block, ChangeHealth is raised with 1 every 20 ticks and oxygen is left
			// untouched.
			if(IsUnderwater && !IsImmunity) {
				++_duration;
				if(OxygenPoints == 0 && _duration >= DamageDurationPerTicks) {
					OnChangeHealth(2);
					_duration = 0;
				} else if(_duration >= DurationOxygenByLevel*_respirationLevel) {
					OxygenPoints--;
					OnChangeAirLevel(OxygenPoints);
					_duration = 0;
				}
			} else if(IsUnderBlocks) {
				++_duration;
				if(_duration >= DamageDurationPerTicks) {
					OnChangeHealth(1);
					_duration = 0;
				}
			}
		}

		public IList<IReleasable> Release() {
			AtAir();
			_map = null;
			return null;
		}

		#endregion

		/// <summary>
		/// Entering a block raises no breath-state event, unlike AtWater and AtAir.
		/// </summary>
		public void AtBlock() {
			if(!IsUnderBlocks) {
				IsUnderwater = false;
				IsUnderBlocks = true;
			}
		}

		#region Event

		protected void OnChangeAirLevel(int airLevel) {
			var handler = ChangeAirLevel;
			if(handler != null) handler(airLevel);
		}

		protected void OnChangeBreathState(bool isUnderwater) {
			var handler = ChangeBreathState;
			if(handler != null) handler(isUnderwater);
		}

		protected void OnChangeHealth(int diff) {
			var handler = ChangeHealth;
			if(handler != null) handler(diff);
		}

		#endregion

		private void CheckPosition(Vector3i position) {
			var block = _map.GetBlockData(position);
			// Water counts only for a non-immune entity that is not already under water. A solid
			// block counts only if its collision box meets the owner's bounding box. Leaving
			// either state needs an empty block.
			if(!IsImmunity && (block.Id == BlockFactory.StillWaterId || block.Id == BlockFactory.WaterId) && !IsUnderwater) {
				AtWater();
			} else {
				if(!IsUnderBlocks && block.IsObstacle) {
					var blockInfo = _map.GetBlock(block.Id);
					var boundingBox = blockInfo.GetCollisionBoundingBox(block, position.X, position.Y, position.Z, _map);
					if(boundingBox != null && _owner.BoundingBox.IntersectWith(boundingBox)) {
						AtBlock();
					}
				} else if(IsUnderwater || IsUnderBlocks) {
					if(block.IsEmpty) AtAir();
				}
			}
		}
	}
}
