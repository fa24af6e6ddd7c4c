namespace Planet.Controller.Game.HUD.FilterChatWindow
{
    /// <summary>
    /// Window choosing the chat languages to show.
    /// </summary>
    public interface IFilterChatWindowController : IInteractableViewController
    {
    }
}
