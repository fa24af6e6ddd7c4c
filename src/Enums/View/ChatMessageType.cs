namespace Planet.Enums.View
{
    /// <summary>
    /// Kind of chat message, used to pick how it looks.
    /// </summary>
    public enum ChatMessageType
    {
        Message,
        System,
        Death,
        // The name the chat window uses for the players' own messages.
        Say = Message
    }
}
