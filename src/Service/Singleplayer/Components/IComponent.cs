namespace Planet.Service.Singleplayer.Components
{
    /// <summary>
    /// Marks a part that a compositor holds and finds by its type.
    /// </summary>
    public interface IComponent
    {
    }
}
