using System;
// NOTE: проблема с тем что в model не все компоненты понимают эту конструкции это такая особенность протобуфа
// Он создаёт на каждый тип класс в котором уже есть пару доп флагов. Если мы не будем использовать классы
// то мы будем использовать Nullable
// https://developers.google.com/protocol-buffers/docs/reference/csharp-generated#message
using Planet.Enums;
using protocol;
using UnityEngine;

namespace Planet.Tools.Extensions
{
    internal static class ProtoExtensions
    {
        /// <summary>
        /// long.MinValue in owner_id marks a room as "not set". The room is changed in place and
        /// also returned, so calls can be chained.
        /// </summary>
        public static pRoom Default(this pRoom room)
        {
            room.owner_id = long.MinValue;
            return room;
        }

        public static bool IsDefault(this pRoom room)
        {
            return room.owner_id == long.MinValue;
        }

        public static bool IsOwnedRoom(this pRoom room)
        {
            // The owner id must be both present in the message and different from the default
            // marker.
            return room.owner_idSpecified && !room.IsDefault();
        }

        public static GameType ToGameType(this pGameMode gameMode)
        {
            switch (gameMode)
            {
                case pGameMode.creative: return GameType.Creative;
                case pGameMode.survival: return GameType.Survival;
                // Any game mode other than creative or survival throws.
                default: throw new ArgumentOutOfRangeException("gameMode", gameMode, null);
            }
        }
    }
}
