/*
 * Builds a list-players request for the map screen: the constructor attaches an empty
 * pListPlayersAction to Msg, and ProtoMessage hands that same object back, tagged
 * LIST_PLAYERS_ACTION.
 */
using Planet.Enums;
using protocol;
using ProtoBuf;

public class ListPlayersAction : ProtoAction
{
    public ListPlayersAction()
    {
        Msg.list_players_action = new pListPlayersAction();
    }

    public override pMessage.Type ProtoActionType
    {
        get { return pMessage.Type.LIST_PLAYERS_ACTION; }
    }

    protected override IExtensible ProtoMessage
    {
        get { return Msg.list_players_action; }
    }

    public override GameState RequiredGameState
    {
        get { return GameState.OnMap; }
    }
}
