/*
 * Puts the entity pool under the interface `ICreativeEntityPoolService` with no behaviour of its
 * own. Everything it does comes from `EntityPoolService`. The class exists so that this interface
 * can be resolved to a fully built pool.
 */
namespace Planet.Service.EntityPool
{
    using Controller.Audio;
    using Controller.Entity;
    using Controller.Environment;
    using Model.Audio;
    using Model.Environment;
    using Model.Map;
    using Model.Options;
    using Service.Friendship;
    using Service.Network;
    using Service.Tools;
    using Tools;
    using UnityEngine;
    using Planet.View.Entity;
    using Vector3 = UnityEngine.Vector3;
    using Planet.Controller;
    using Uniject;
    using Uniject.Impl;
    using Planet.Enums;


    /// <summary>
    /// Adds no members, so every pool operation behaves exactly as in the base class.
    /// </summary>
    public class CreativeEntityPoolService : EntityPoolService, ICreativeEntityPoolService
    {
        /// <summary>
        /// Passes each injected dependency to the base constructor unchanged. The attribute on the
        /// game-object parameter names the resource path to load it from, names the object
        /// "Entities" and sets `DontCreateDuplicates`.
        /// </summary>
        public CreativeEntityPoolService(  [Resource("Prefabs/Entity/Entities", Name = "Entities", DontCreateDuplicates = true)]                                        
                            TestableGameObject obj,
            IEntityFactory entityFactory,
            IProcessEventService processEventService,
            IEnvironmentController environmentController,
            IPlayerController playerController,
            IThreadController threadController,
            IAudioController audioController,
            IMap map,
            IRender render,
            IFriendshipService friendshipService,
            IToolsService toolsService,
            IOptions options,
            IAudio audio) :
            base(obj, entityFactory, processEventService, environmentController, playerController, threadController, audioController, map, render, friendshipService, toolsService, options, audio)
        {
        }
    }
}
