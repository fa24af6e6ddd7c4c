namespace Planet.View.Shared.Windows.MessageWindow
{
    /// <summary>
    /// Message window with the decorated look.
    /// </summary>
    public interface IFancyMessageWindowView : IMessageWindowView
    {
    }
}
