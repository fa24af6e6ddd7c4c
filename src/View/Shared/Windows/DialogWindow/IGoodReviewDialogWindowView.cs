namespace Planet.View.Shared.Windows.DialogWindow
{
    /// <summary>
    /// Dialog asking a pleased player for a store review.
    /// </summary>
    public interface IGoodReviewDialogWindowView : IDialogWindowView
    {
    }
}
