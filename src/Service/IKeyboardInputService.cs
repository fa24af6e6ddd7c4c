namespace Planet.Service
{
    using System;

    /// <summary>
    /// Keyboard input, currently only escape, which can be locked.
    /// </summary>
    public interface IKeyboardInputService
    {
        #region Fields

        /// <summary>
        /// Lock is the input lock: Disable sets it and Enable clears it.
        /// </summary>
        bool Lock { set; get; }

        #endregion

        #region Events

        /// <summary>
        /// OnEscapePressed
        /// </summary>
        event Action EscapePressed;

        #endregion

        #region Methods

        void Enable();

        void Disable();

        void SetIsNewBlockSelected(bool isNewBlock);

        #endregion
    }
}
