/*
 * Rabbit child view that reuses the rabbit view unchanged, binding only the RabbitBaby prefab and
 * model; it keeps the "Rabbit" skins with indices 0–5.
 */
using Planet.Model.Atlas;
using Planet.Model.Entity;
using Planet.Service.Tools;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Entity.Mobs
{
	public class RabbitChildMobView : RabbitMobView, IRabbitChildMobView
	{
		public RabbitChildMobView([Resource("Prefabs/Entity/RabbitBaby", Name = "RabbitBaby", ScenePath = "Entities/Mobs")] TestableGameObject obj, IRabbitChildMob rabbitChildMapEntity, IUnityEventService unityEventService, IToolsService toolsService, IAtlasResources atlasResources)
			: base(obj, rabbitChildMapEntity, unityEventService, toolsService, atlasResources)
		{
		}
	}
}
