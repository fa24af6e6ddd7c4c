namespace Planet.Enums
{
    /// <summary>
    /// Languages the game's texts are written in, named by their ISO 639 codes.
    /// </summary>
    public enum LanguageCode
    {
        EN,
        RU,
        DE,
        ES
    }
}
