/*
 * A request for an effect, read-only from outside: duration, level (default 0) and chance (default
 * 1). DurationPerTicks is Duration * 20, so 10 becomes 200.
 */
using protocol;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public class StatusEffectData
    {
        public StatusEffectData(int duration, int level = 0, float chance = 1)
        {
            Duration = duration;
            Level = level;
            Chance = chance;
        }

        public float Chance { get; protected set; }

        public int Duration { get; protected set; }

        public int DurationPerTicks => Duration * 20;

        public int Level { get; protected set; }
    }
}
