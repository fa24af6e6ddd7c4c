/*
 * Kinds of chat message: a player's message, a system notice or a death report.
 */
namespace Planet.Enums.View
{
    public enum ChatMessageType
    {
        Message,
        System,
        Death
    }
}
