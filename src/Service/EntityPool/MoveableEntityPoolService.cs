/*
 * Abstract pool base that turns server moves into view movement and routes MapEntityRemoved events
 * to the subclass while subscribed.
 */
using Planet.Controller.Entity;
using Planet.Service.Network;
using protocol;
using Uniject;
using Uniject.Impl;
using UnityEngine;
using Planet.Controller.Environment;
using Planet.Model.Map;
using Planet.View.Entity;
using Planet.Tools.Map;

namespace Planet.Service.EntityPool
{
	public abstract class MoveableEntityPoolService<T> : EntityPoolServiceBase<T>
		where T : class, IMapEntityView
	{
		protected abstract void ProcessEventServiceOnMapEntityRemoved(long id);

		public abstract void MapEntityUpdated(pMapEntityUpdatedEvent @event);

		protected MoveableEntityPoolService(TestableGameObject obj, IProcessEventService processEventService, IEnvironmentController environmentController, IEntityFactory entityFactory) : base(obj, processEventService, environmentController, entityFactory)
		{
		}

		/// <summary>
		/// Unknown ids are ignored. Pitch and yaw are each multiplied by the same constant, with
		/// roll 0. The view is moved first, then the model's server position is stored.
		/// </summary>
		protected virtual void OnMapEntityMoved(long id, pMapPosition pMapPosition, bool isInstant = false, float pitch = 0, float yaw = 0)
		{
			if (EntitiesPool.ContainsKey(id) == false)
			{
				return;
			}

			EntitiesPool[id].MoveTo(Chunk.ToWorldPosition(pMapPosition), new Vector3(pitch * 1.4055399f, yaw * 1.4055399f, 0), isInstant);
			EntitiesPool[id].MapEntity.SetServerPosition(pMapPosition);
		}

		/// <summary>
		/// Paired with Unsubscribe, which removes the same handler.
		/// </summary>
		protected override void Subscribe()
		{
			ProcessEventService.MapEntityRemoved += ProcessEventServiceOnMapEntityRemoved;
		}

		protected override void Unsubscribe()
		{
			ProcessEventService.MapEntityRemoved -= ProcessEventServiceOnMapEntityRemoved;
		}
	}
}
