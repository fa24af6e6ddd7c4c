/*
 * Names the chat controls: showing, hiding and clearing the chat, filtering it, and friendship.
 */
namespace Planet.Enums.View
{
    public enum ChatButtonType
    {
        Show,
        Hide,
        Clear,
        Filter,
        Friendship
    }
}
