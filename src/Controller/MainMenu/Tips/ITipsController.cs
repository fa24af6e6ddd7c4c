namespace Planet.Controller.MainMenu.Tips
{
    /// <summary>
    /// Slides of game tips opened from the main menu.
    /// </summary>
    public interface ITipsController : IInteractableViewController
    {
    }
}
