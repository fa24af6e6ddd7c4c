/*
 * Flags start at bit 1, so the values are 2, 4 and 8, and All is 14.
 */
using System;


namespace Planet.Enums {
    [Flags]
    public enum BlobShadowVisibilityConditions {
        None = 0,

        NotInFog = 1 << 1,
        EnableInOptions = 1 << 2,
        NotInvisibilityEffect = 1 << 3,

        All = NotInFog |
              EnableInOptions |
              NotInvisibilityEffect
        
    }
}
