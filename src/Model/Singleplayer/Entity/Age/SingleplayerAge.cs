/*
 * Tracks an ageable entity's growing age as a countdown in ticks, where a positive value means a
 * child. The value is saved and loaded under the "GrowingAge" NBT key. Initialize must run before
 * any tick that can reach zero, because that tick calls the owner.
 */
using LibNbt.Tags;
using Planet.Service.Network;
using Planet.Service.Singleplayer.Components;
using protocol;
using System.Collections.Generic;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.Entity.Age {
	public class SingleplayerAge : ISingleplayerAge{
		private IAgeableEntity _owner;
		private IProcessEventService _processEventService;

		public bool Enabled { get; protected set; }
		public int GrowingAge { get; set; }
		public bool IsChild { get { return GrowingAge > 0; } }

		public SingleplayerAge(IProcessEventService processEventService) {
			_processEventService = processEventService;
		}

		public IList<IReleasable> Release() {
			_processEventService = null;
			return null;
		}

		public void Initialize(ILivingEntity entity) {
			_owner = (IAgeableEntity) entity;
		}

		public void LoadFromNbt(NbtCompound compound) {
			GrowingAge = compound.Get<NbtInt>("GrowingAge").Value;
		}

		public void SaveToNbt(List<NbtTag> tags) {
			tags.Add(new NbtInt("GrowingAge", GrowingAge));
		}

		public void SetActive(bool isActive) {
			Enabled = isActive;
		}

		/// <summary>
		/// Only positive ages count down, so zero or negative ages never mature again. For example,
		/// an age of 2 matures on the second enabled tick; then the owner grows up and its updated
		/// state is sent.
		/// </summary>
		public void UpdateTick() {
			if(Enabled && GrowingAge > 0) {
				--GrowingAge;
				if(GrowingAge <= 0) {
					_owner.GrowingUp();
					SendMaturity(_owner.CreateUpdatedEvent());
				}
			}
		}

		private void SendMaturity(pMapEntityUpdatedEvent @event) {
			_processEventService.ProcessMapEntityUpdatedEvent(@event);
		}
	}
}
