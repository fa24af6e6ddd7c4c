/*
 * Actions reported by the store controller: closing, or showing the chunk rent window.
 */
namespace Planet.Enums.View
{
    public enum StoreControllerActionType
    {
        Close,
        ShowRentChunk
    }
}
