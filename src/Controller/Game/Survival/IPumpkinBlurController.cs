namespace Planet.Controller.Game.Survival
{
    /// <summary>
    /// Blur shown over the screen while a pumpkin is worn.
    /// </summary>
    public interface IPumpkinBlurController : IViewController
    {
    }
}
