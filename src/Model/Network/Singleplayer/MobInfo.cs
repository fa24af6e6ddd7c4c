/*
 * Holds the id, name, skin, life state and position of one mob in single-player, and compares mobs
 * by name without regard to case.
 */
using System;

namespace Planet.Model.Network.Singleplayer
{
    public class MobInfo
    {
        public long Id = 1;
        public string Name;
        public int SkinId;
        public bool Alive;
        public MobPosition SpPosition;

        /// <summary>
        /// Null sorts first, returning 1; names compare ordinally ignoring case, so bob and Bob
        /// give 0.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }

            var otherMob = obj as MobInfo;
            if (otherMob == null)
            {
                throw new ArgumentException("Object is not MobInfo");
            }

            return string.Compare(this.Name, otherMob.Name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
