namespace Planet.Controller
{
    /// <summary>
    /// A modal window controller, kept on the modal view stack above the regular one.
    /// </summary>
    public interface IModalBaseViewController : IInteractableViewController
    {
    }
}
