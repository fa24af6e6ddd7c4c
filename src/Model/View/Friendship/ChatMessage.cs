/*
 * A chat line with its text, ownership flag and read flag, made serializable through
 * ISerializable.
 */
using System;
using System.Runtime.Serialization;

namespace Planet.Model.View.Friendship
{
    [Serializable]
    public class ChatMessage : ISerializable
    {
        public ChatMessage(string message, bool isMine, bool isRead)
        {
            Message = message;
            IsMine = isMine;
            IsRead = isRead;
        }

        /// <summary>
        /// Deserialize Constructor
        /// </summary>
        protected ChatMessage(SerializationInfo info, StreamingContext context)
        {
            // Keys must match those written in GetObjectData; a missing key makes
            // SerializationInfo throw during deserialization.
            Message = info.GetString("Message");
            IsMine = info.GetBoolean("IsMine");
            IsRead = info.GetBoolean("IsRead");
        }

        public bool IsMine { get; set; }

        public bool IsRead { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// Serialize Function
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes the same three keys the deserialization constructor reads; renaming one on
            // either side breaks reading stored messages.
            info.AddValue("Message", Message);
            info.AddValue("IsMine", IsMine);
            info.AddValue("IsRead", IsRead);
        }
    }
}
