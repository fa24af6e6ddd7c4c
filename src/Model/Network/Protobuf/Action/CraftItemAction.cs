/*
 * Requests crafting of one recipe while on the map. The constructor stores the recipe id in a
 * pCraftItemAction attached to Msg, and ProtoMessage returns that message under CRAFT_ITEM_ACTION.
 */
using Planet.Enums;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action
{
    public class CraftItemAction : ProtoAction
    {
        public CraftItemAction(int recipeId)
        {
            var craftItemAction = new pCraftItemAction
            {
                recipe_id = recipeId
            };

            Msg.craft_item_action = craftItemAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.CRAFT_ITEM_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.craft_item_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }

        public override bool Logging
        {
            get { return true; }
        }

        public override string ToString()
        {
            // Prints the message object first, then its recipe_id, for example "...:
            // [recipe_id:12]" for recipe 12.
            return string.Format("{0}: [recipe_id:{1}]", ProtoMessage, Msg.craft_item_action.recipe_id);
        }
    }
}
