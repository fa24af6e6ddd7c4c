/*
 * Base for outgoing protocol messages: subclasses name the pMessage type and payload, and the base
 * owns the pMessage envelope and writes it to a stream behind a fixed 4-byte big-endian length
 * prefix.
 */
using protocol;
using System;
using System.IO;
using Planet.Model.Network.Protobuf.Event;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf
{
    public abstract class Message
    {
        private static readonly WrldSerializer Serializer = new WrldSerializer();

        private pMessage _msg;

        public abstract pMessage.Type ProtoActionType { get; }

        public pMessage Msg { get { return _msg ?? (_msg = new pMessage()); } }

        /// <summary>
        /// ProtoActionType is read from the base constructor, so a subclass override runs before
        /// that subclass's own constructor body and must not depend on fields that body sets.
        /// </summary>
        protected Message()
        {
            Msg.type = ProtoActionType;
        }

        public virtual bool IsHumanAction { get { return true; } }

        protected abstract IExtensible ProtoMessage { get; }

        public void Serialize(BinaryWriter ms)
        {
            Serializer.SerializeWithLengthPrefix(ms.BaseStream, Msg, Msg.GetType(), PrefixStyle.Fixed32BigEndian, 0);
        }

        public void Serialize(Stream ms)
        {
            Serializer.SerializeWithLengthPrefix(ms, Msg, Msg.GetType(), PrefixStyle.Fixed32BigEndian, 0);
        }

        public override string ToString()
        {
            return string.Format("{0}{{pMessage={1}}} {2}", GetType().Name, ProtoMessage,
                base.ToString());
        }
    }
}
