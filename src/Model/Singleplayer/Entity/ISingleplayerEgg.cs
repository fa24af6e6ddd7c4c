namespace Planet.Model.Singleplayer.Entity
{
    /// <summary>
    /// A thrown egg, which may hatch a chick where it lands.
    /// </summary>
    public interface ISingleplayerEgg : ISingleplayerProjectileEntity
    {
    }
}
