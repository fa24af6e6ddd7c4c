namespace Planet.Model.Entity
{
    /// <summary>
    /// A sheep's lamb.
    /// </summary>
    public interface ILambMob : ISheepMob
    {
    }
}
