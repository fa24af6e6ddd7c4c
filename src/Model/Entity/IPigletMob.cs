namespace Planet.Model.Entity
{
    /// <summary>
    /// A pig's piglet.
    /// </summary>
    public interface IPigletMob : IPigMob
    {
    }
}
