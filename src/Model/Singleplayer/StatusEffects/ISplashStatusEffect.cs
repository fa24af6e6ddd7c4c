namespace Planet.Model.Singleplayer.StatusEffects
{
    /// <summary>
    /// Рассчитывает эффект для статус эффекта Сплеш
    /// </summary>
    public interface ISplashStatusEffect : IStatusEffect
    {
        /// <summary>
        /// The distance lets the effect's strength be scaled.
        /// </summary>
        void ApplySplash(int metadata, float distance);
    }
}
