namespace Planet.View.Shared.Windows.MultipleInputWindow
{
    /// <summary>
    /// Input window asking a displeased player what went wrong.
    /// </summary>
    public interface IBadReviewInputWindowView : IMultipleInputWindowView
    {
    }
}
