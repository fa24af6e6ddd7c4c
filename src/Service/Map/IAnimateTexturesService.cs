namespace Planet.Service.Map
{
    using Uniject.Interface;

    /// <summary>
    /// Animated block textures, which can be turned on and off.
    /// </summary>
    public interface IAnimateTexturesService : IReleasable
    {
        /// <summary>
        /// Enables updates of the animates textures
        /// </summary>
        void Enable();

        /// <summary>
        /// Disables update of the animates textures
        /// </summary>
        void Disable();

        /// <summary>
        /// Updates and applies to block skin textures
        /// </summary>
        void UpdateSkin();
    }
}
