/*
 * Actions on a saved-game list item; with no explicit values Play is 0, which is also the enum's
 * default.
 */
namespace Planet.Enums.View
{
    public enum SavedGameListItemActionType
    {
        Play,
        Delete,
        UploadOnline
    }
}
