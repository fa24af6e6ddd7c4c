namespace Planet.Enums.Audio
{
    /// <summary>
    /// Materials whose sound set stands in for any block that has none of its own, named by the
    /// id of the block that has it.
    /// </summary>
    public enum MaterialType : short
    {
        Stone = 1
    }
}
