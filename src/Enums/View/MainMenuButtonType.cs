/*
 * Names the main menu buttons, from help and options to store, coins and bonus. The values run
 * from 0 to 12 in the order listed.
 */
namespace Planet.Enums.View
{
    public enum MainMenuButtonType
    {
        Help,
        Options,
        LogOut,
        FBLogin,
        Invite,
        Store,
        Videos,
        ControlsHelp,
        ChangeServer,
        Friendship,
        Tips,
        MoreCoins,
        Bonus
    }
}
