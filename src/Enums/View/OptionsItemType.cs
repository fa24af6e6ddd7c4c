/*
 * Bit flags naming each setting, so a set of settings fits in one ulong and can be tested with a
 * bitwise AND. The members are not listed in bit order, and no member uses the bits 128 or 262144.
 */
using System;

namespace Planet.Enums.View
{
    [Flags]
    public enum OptionsItemType : ulong
    {
        None = 0,
        Nickname = 1,
        Skin = 2,
        EnableSound = 4,
        DisableNight = 8,
        EnableClouds = 16,
        EnableFPS = 32,
        InvertYAxis = 64,
        SplitControls = 256,
        HorizontalMovementMode = 512,
        HideMovePad = 1024,
        EnableTutorial = 2048,
        DefaultTexture = 4096,
        MedievalTexture = 8192,
        ModernTexture = 16384,
        TechnologyTexture = 32768,
        TronTexture = 65536,
        EnableNotifications = 131072,
        EnableAutoHighlightMyChunks = 524288,
        ParentalControl = 1048576,
        ParentalControlEmail = 2097152,
        ParentalControlPassword = 4194304,
        EnableChat = 8388608,
        EnableThirdPersonCamera = 536870912,
        /// <summary>
        /// 2147483648 is 2^31, which is beyond the range of int, and 4294967296 on the next line is
        /// 2^32, which is beyond uint; this is why the base type is ulong.
        /// </summary>
        AverageFPSInterval = 2147483648,
        FancyGraphics = 4294967296,
        EnableShadowProjector = 34359738368,
        UserAuthEmail = 68719476736,
        UserAuthPassword = 137438953472,
        UserAuthKey = 274877906944,
        ViewDistance = 16777216,
        FieldOfView = 67108864,
        HighlightRentedChunks = 134217728,
        ThirdPersonCameraDistance = 268435456,
        RestoreDefaults = 1073741824,
        /// <summary>
        /// Sets all 64 bits, so it contains every member and also every bit that no member names.
        /// </summary>
        All = ulong.MaxValue
    }
}
