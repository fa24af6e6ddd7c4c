/*
 * Creates the keyboard input service, its only factory method.
 */
namespace Planet.Service.UserInput
{
    public interface IInputServiceFactory
    {
        IKeyboardInputService CreateKeyboardInputService();
    }
}
