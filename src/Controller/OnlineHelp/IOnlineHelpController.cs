namespace Planet.Controller.OnlineHelp
{
    /// <summary>
    /// Online help window opened from the main menu.
    /// </summary>
    public interface IOnlineHelpController : IInteractableViewController
    {
    }
}
