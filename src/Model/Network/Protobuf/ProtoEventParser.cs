/*
 * Reads one event off the connection: it decodes a length-prefixed pMessage, hands it to the
 * factory, and sorts failures. Stream-level errors are logged and rethrown so the caller sees the
 * connection as gone, while anything else, including a message type the factory does not support,
 * is logged and turns into a null result.
 */
using System;
using System.IO;
using Planet.Model.Network.Protobuf.Event;
using Planet.Tools;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf
{
    public class ProtoEventParser : IProtoEventParser
    {
        private readonly IProtoEventFactory _protoEventFactory;
        private readonly WrldSerializer _wrldSerializer = new WrldSerializer();

        public ProtoEventParser(IProtoEventFactory protoEventFactory)
        {
            _protoEventFactory = protoEventFactory;
        }

        public ProtoEvent Parse(Stream stream)
        {
            try
            {
                var message =
                    (pMessage) _wrldSerializer.DeserializeWithLengthPrefix(stream, null, typeof (pMessage),
                        PrefixStyle.Fixed32BigEndian, 0);

                // No message means the stream has ended: the connection is closed. A message that
                // fails to parse returns null.
                if (message != null)
                    return _protoEventFactory.Create(message);

                // EndOfStreamException derives from IOException, so this is caught by the handler
                // below, logged and rethrown to the caller.
                throw new EndOfStreamException("The connection is closed");
            }
            catch (IOException ex)
            {
                SLogger.LogError("IOException :" + ex);
                throw;
            }
            catch (ObjectDisposedException ex)
            {
                SLogger.LogError("ObjectDisposedException :" + ex);
                throw;
            }
            catch (System.Exception exc)
            {
                SLogger.LogError("Failed to deserialize ProtoBuff event " + exc);
                return null;
            }
        }
    }
}
