namespace Planet.Model.Singleplayer.StatusEffects
{
    /// <summary>
    /// Рассчитывает эффект для статус эффекта при приеме пищи или напитка
    /// </summary>
    public interface IEatStatusEffect : IStatusEffect
    {
        void Eat(int id, int metadata);
    }
}
