namespace Planet.Tools.NGUIExtensions
{
    /// <summary>
    /// An icon button with an on/off state (e.g. fly or sneak mode); while active it shows its
    /// selected colours.
    /// </summary>
    public class UIStateButton : UIIconButton
    {
        public bool Active
        {
            set { SetSelectedState(value); }
        }
    }
}
