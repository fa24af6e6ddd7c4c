namespace Planet.View
{
    /// <summary>
    /// The stack of open modal windows, kept apart from the regular view stack.
    /// </summary>
    public interface IModalViewStack : IViewStack
    {
    }
}
