namespace Planet.Enums.View
{
    /// <summary>
    /// Actions that the store sends back to its caller.
    /// </summary>
    public enum StoreControllerActionType
    {
        Close,
        ShowRentChunk,
        // The name the options use for the store closing.
        Closed = Close
    }
}
