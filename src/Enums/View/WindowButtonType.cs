namespace Planet.Enums.View
{
    /// <summary>
    /// Standard dialog button roles.
    /// </summary>
    public enum WindowButtonType
    {
        Positive,
        Negative,
        Neutral,
        // The names some dialogs use: their first, confirming button is the positive one, and
        // Cancel is the negative one.
        Accept = Positive,
        Yes = Positive,
        First = Positive,
        Cancel = Negative
    }
}
