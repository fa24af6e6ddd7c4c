using Planet.Model.Singleplayer.Entity;
using System;
using Planet.Model.Singleplayer.Food;
using Planet.Model.Singleplayer.Inventory;
using Planet.Tools.Map;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.Entity.Player
{
    /// <summary>
    /// Adds hunger, absorption and respawning to the player.
    /// </summary>
    public interface ISurvivalSingleplayerPlayer : ISingleplayerPlayer
    {
        event Action Respawned;

        /// <summary>
        /// Абсорбция
        /// </summary>
        float Absorption { get; set; }
        ISingleplayerHunger Hunger { get; }
        /// <summary>
        /// Точка спавна получаемая с севреа
        /// </summary>
        Vector3? SpawnPosition { get; set; }

        /// <summary>
        /// The effects list carries any status effects the food applies.
        /// </summary>
        void Eat(short id, short itemDamage, System.Collections.Generic.List<protocol.pStatusEffectType> effects);
        /// <summary>
        /// Скорректированный позиции, с проверкой что возможно встать не проваливаясь под землю 
        /// </summary>
        /// <param name="position">Анчальная позиция</param>
        Vector3 GetCorrectedPosition(Vector3 position);

        /// <summary>
        /// Респавнит игрока
        /// </summary>
        /// <returns>Позиция куда он заспавнился, null если случился эксепшен</returns>
        Vector3? Respawn();
    }
}
