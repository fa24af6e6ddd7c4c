/*
 * Converts a protocol pMessage into a ProtoEvent through its single Create method.
 */
using Planet.Model.Network.Protobuf.Event;
using protocol;

namespace Planet.Model.Network.Protobuf
{
    public interface IProtoEventFactory
    {
        ProtoEvent Create(pMessage message);
    }
}
