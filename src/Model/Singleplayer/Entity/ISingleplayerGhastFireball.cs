namespace Planet.Model.Singleplayer.Entity
{
    /// <summary>
    /// A fireball shot by a ghast.
    /// </summary>
    public interface ISingleplayerGhastFireball : ISingleplayerFireball
    {
    }
}
