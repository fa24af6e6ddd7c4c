namespace Planet.Model.Entity
{
    /// <summary>
    /// A cow's calf.
    /// </summary>
    public interface ICalfMob : ICowMob
    {
    }
}
