/*
 * Player contract on top of the living entity. It adds current and default spawn positions, god
 * mode and a hot bar. It keeps a protocol inventory beside the singleplayer inventory and raises a
 * DamagePlayer event with a nullable killer id.
 */
using System;
using Planet.Model.Singleplayer.Inventory;
using protocol;
using System.Collections.Generic;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.Entity.Player
{
    public interface ISingleplayerPlayer : ILivingEntity
    {
        /// <summary>
        /// (long?) killerId, pDamageType type
        /// </summary>
        event System.Action<long?, pDamageType> DamagePlayer;

        Vector3 CurrentSpawnPosition { get; }
        Vector3 DefaultSpawnPosition { get; set; }

        pInventory Inventory { get; }
        bool IsGodMode { get; set; }
        ISingleplayerInventory SingleplayerInventory { get; }

        List<int> HotBar { get; }

        /// <summary>
        /// Parameterless Initialize, apart from the id and position overloads inherited from the
        /// entity interfaces.
        /// </summary>
        void Initialize();
    }

}
