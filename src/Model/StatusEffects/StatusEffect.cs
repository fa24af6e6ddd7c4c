/*
 * Holds one timed status effect: its type, level and ticks remaining, which Tick counts down.
 * Positive is fixed at construction from a short list of negative types. Time turns the ticks left
 * into a countdown string at 20 ticks per second. DisplayName joins the localized type name with a
 * Roman numeral for levels above 0, and CompareTo orders effects by time remaining, longest first.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Tools;
using protocol;

namespace Planet.Model.StatusEffects
{
    public class StatusEffect : IComparable
    {
        private static readonly List<pStatusEffectType> NegativeStatusEffects = new List<pStatusEffectType>()
        {
            pStatusEffectType.BAD_OMEN,
            pStatusEffectType.POISSON
        };

        public StatusEffect(int level, int ticksLeft, pStatusEffectType type, long ticks)
        {
            Level = level;
            TicksLeft = ticksLeft;
            Type = type;
            StartActivateTime = ticks;
            Positive = !NegativeStatusEffects.Contains(type);
        }

        public long CurrentTicks { get; set; }

        public int Level { get; set; }

        public bool Positive { get; private set; }

        public long StartActivateTime { get; private set; }

        public int TicksLeft { get; set; }

        public string Time
        {
            get
            {
                // Integer division drops partial seconds. Examples: 1500 ticks gives 75 s and
                // "01m:15s"; 72000 ticks gives 3600 s and "01h:00m"; a full day or more shows days
                // and hours.
                int ticksLeft = TicksLeft / 20;
                var timeSpan = TimeSpan.FromSeconds(ticksLeft);

                if(timeSpan.Days > 0)
                    return string.Format("{0:0}d:{1:00}h", timeSpan.Days, timeSpan.Hours);
                else if(timeSpan.Hours > 0)
                    return string.Format("{0:00}h:{1:00}m", timeSpan.Hours, timeSpan.Minutes);

                return string.Format("{0:00}m:{1:00}s", timeSpan.Minutes, timeSpan.Seconds);
            }
        }

        public void Tick()
        {
            TicksLeft--;
        }

        public pStatusEffectType Type { get; set; }

        /// <summary>
        /// Builds numerals from 1 to 10 by taking off the largest symbol and recursing. For
        /// example, 4 gives "IV" and 7 gives "V" plus "II", which is "VII". A value of 0 gives an
        /// empty string, and anything outside 0 to 10 throws.
        /// </summary>
        private static string ToRoman(int number)
        {
            if ((number < 0) || (number > 10))
                throw new ArgumentOutOfRangeException("number", number, "insert value between 1 and 10");

            if (number < 1)
                return string.Empty;
            if (number >= 10)
                return "X" + ToRoman(number - 10);
            if (number >= 9)
                return "IX" + ToRoman(number - 9);
            if (number >= 5)
                return "V" + ToRoman(number - 5);
            if (number >= 4)
                return "IV" + ToRoman(number - 4);
            if (number >= 1)
                return "I" + ToRoman(number - 1);
            throw new ArgumentOutOfRangeException("number", number, "something bad happened");
        }

        /// <summary>
        /// Effects with more ticks left sort first: this at 100 and the other at 300 gives 200,
        /// which places this one after. Null sorts before any effect.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null) return 1;

            var otherEffect = obj as StatusEffect;
            if (otherEffect != null)
                return otherEffect.TicksLeft - TicksLeft;
            else
                throw new ArgumentException("Object is not a StatusEffect");
        }

        public string DisplayName
        {
            get
            {
                // The numeral is Level + 1, so level 1 shows "II". Level must not exceed 9, or
                // ToRoman throws.
                return LanguageWrapper.Get(Type.ToString(), Constants.SheetNames.StatusEffects) + " " +
                    (Level > 0 ? ToRoman(Level + 1) : string.Empty);
            }
        }

        public override string ToString()
        {
            return string.Format("StatusEffect [type:{0}, ticks_left: {1}, level: {2}, start_time: {3}]", Type, TicksLeft, Level, StartActivateTime);
        }
    }
}
