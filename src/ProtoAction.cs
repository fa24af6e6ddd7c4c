/*
 * Base for the request actions. Subclasses must state the game states they are valid in, and they
 * may turn on Logging, which defaults to false.
 */
using Planet.Enums;
using Planet.Model.Network;

public abstract class ProtoAction : Planet.Model.Network.Protobuf.Message
{
    public abstract GameState RequiredGameState { get; }

    public virtual bool Logging { get { return false; } }
}
