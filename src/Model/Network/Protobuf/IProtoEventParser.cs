using System.IO;
using Planet.Model.Network.Protobuf.Event;

namespace Planet.Model.Network.Protobuf
{
    /// <summary>
    /// Responsible for deserializing stream to the protobuf object
    /// </summary>
    public interface IProtoEventParser
    {
        /// <summary>
        /// Reads one event from the stream and returns it as a ProtoEvent.
        /// </summary>
        ProtoEvent Parse(Stream stream);
    }
}
