/*
 * Packs one player movement update: the chunk X/Z, the position inside the chunk, yaw and pitch as
 * bytes, and a move timestamp. It can also carry a landing flag, a movement type and body
 * contacts. Each optional part is written only when the caller supplies it, and body contacts are
 * decoded from a mask of presence/value bit pairs. The action is valid only in GameState.OnMap,
 * and ToString prints position, rotation, landing, timestamp and type but not the body contacts.
 */
using ProtoBuf;
using Planet.Tools.Map;
using protocol;
using UnityEngine;
using Planet.Enums;

namespace Planet.Model.Network.Protobuf.Action
{
    public class PlayerMoveAction : ProtoAction
    {
        public PlayerMoveAction(Vector2i chunkPos, Vector3 blockPos, byte yaw, byte pitch, long movedAtTime,
            bool? isLanding, pMovementType? movementType, short bodyContactsData)
        {
            var playerMoveAction = new pPlayerMoveAction
            {
                player_position = new pMapPosition
                {
                    chunk_position = new pChunkPosition
                    {
                        x = chunkPos.X,
                        z = chunkPos.Z
                    },
                    pitch = pitch,
                    yaw = yaw,
                    x = blockPos.x,
                    y = blockPos.y,
                    z = blockPos.z
                },
                moved_at = movedAtTime
            };

            // A null movementType or isLanding leaves that field unassigned, so the message
            // carries no value for it.
            if (movementType.HasValue)
            {
                playerMoveAction.type = movementType.Value;
            }

            if (isLanding.HasValue)
            {
                playerMoveAction.is_landing = isLanding.Value;
            }

            // bodyContactsData holds six bit pairs. The lower bit of each pair (0x1, 0x4, 0x10,
            // 0x40, 0x100, 0x400) says that contact is reported, and the bit just above it gives
            // the value. 0x555 is the OR of all six presence bits, so pBodyContacts is created
            // only when at least one contact is reported. Example: 0xC sets 0x4 and 0x8, giving
            // in_water = true and nothing else. 0x2 on its own fails this test, so its value bit
            // is ignored.
            if ((bodyContactsData & 0x555) != 0)
            {
                playerMoveAction.bodyContacts = new pBodyContacts();
                if ((bodyContactsData & 0x1) == 0x1)
                {
                    playerMoveAction.bodyContacts.in_lava = (bodyContactsData & 0x2) == 0x2;
                }

                if ((bodyContactsData & 0x4) == 0x4)
                {
                    playerMoveAction.bodyContacts.in_water = (bodyContactsData & 0x8) == 0x8;
                }

                if ((bodyContactsData & 0x10) == 0x10)
                {
                    playerMoveAction.bodyContacts.in_fire = (bodyContactsData & 0x20) == 0x20;
                }

                if ((bodyContactsData & 0x40) == 0x40)
                {
                    playerMoveAction.bodyContacts.head_in_water = (bodyContactsData & 0x80) == 0x80;
                }

                if ((bodyContactsData & 0x100) == 0x100)
                {
                    playerMoveAction.bodyContacts.touches_cactus = (bodyContactsData & 0x200) == 0x200;
                }

                if ((bodyContactsData & 0x400) == 0x400)
                {
                    playerMoveAction.bodyContacts.walled = (bodyContactsData & 0x800) == 0x800;
                }
            }

            Msg.player_move_action = playerMoveAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.PLAYER_MOVE_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.player_move_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }

        public override string ToString()
        {
            var pos = Msg.player_move_action.player_position;
            return string.Format("pPlayerMoveAction. pChunkPosition: {0}, {1}; pPositionInChunk: {2}, {3}, {4}; rotation: {5}, {6}; isLanding: {7}; moved_at: {8}; movementType: {9}",
                pos.chunk_position.x, pos.chunk_position.z, pos.x, pos.y, pos.z, pos.pitch, pos.yaw, Msg.player_move_action.is_landing, Msg.player_move_action.moved_at, Msg.player_move_action.type);
        }
    }
}
