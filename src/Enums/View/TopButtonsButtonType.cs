/*
 * Buttons in the top bar, from menu and chat to store, help and camera.
 */
namespace Planet.Enums.View
{
    public enum TopButtonsButtonType
    {
        Menu,
        Chat,
        ToggleChat,
        Store,
        PlayersList,
        StoreStand,
        Help,
        Camera
    }
}
