using UnityEngine;

namespace Planet.Tools
{
    /// <summary>
    /// What the game needs to know of the device it runs on: its platform, build kind, screen
    /// shape and how much work it can take.
    /// </summary>
    public static class DeviceInfo
    {
        /// <summary>
        /// Platforms whose interface differs; the rest are Other.
        /// </summary>
        public enum PlatformType
        {
            Other,
            Android,
            iOS,
            OSX
        }

        /// <summary>
        /// Memory (MB) and processor cores a device needs for far view distances and sky effects.
        /// </summary>
        private const int PowerfulDeviceMemory = 2048;
        private const int PowerfulDeviceProcessors = 4;

        /// <summary>
        /// Memory (MB) and processor cores a device needs to run the in-process singleplayer server
        /// beside the game.
        /// </summary>
        private const int SingleplayerMemory = 1024;
        private const int SingleplayerProcessors = 2;

        /// <summary>
        /// Screens whose long side is less than 1.6 times the short one (4:3, 16:10) are tablets;
        /// phones are 16:9 and longer.
        /// </summary>
        private const float TabletMaxAspectRatio = 1.6f;

        public static bool IsDebugBuild
        {
            get { return Debug.isDebugBuild; }
        }

        public static bool IsPowerfulDevice
        {
            get
            {
                return SystemInfo.systemMemorySize >= PowerfulDeviceMemory &&
                       SystemInfo.processorCount >= PowerfulDeviceProcessors;
            }
        }

        public static bool IsPowerfulForSingleplayer
        {
            get
            {
                return SystemInfo.systemMemorySize >= SingleplayerMemory &&
                       SystemInfo.processorCount >= SingleplayerProcessors;
            }
        }

        public static bool IsTablet
        {
            get
            {
                float longSide = Mathf.Max(Screen.width, Screen.height);
                float shortSide = Mathf.Min(Screen.width, Screen.height);
                return shortSide > 0 && longSide / shortSide < TabletMaxAspectRatio;
            }
        }

        /// <summary>
        /// Height of the on-screen keyboard in NGUI units; 0 while it is not known. The engine
        /// reports only whether the keyboard shows, not the area it covers, so it is never known
        /// here.
        /// </summary>
        public static float KeyboardHeight
        {
            get { return 0f; }
        }

        public static PlatformType Platform
        {
            get
            {
                switch (UnityEngine.Application.platform)
                {
                    case RuntimePlatform.Android:
                        return PlatformType.Android;
                    case RuntimePlatform.IPhonePlayer:
                        return PlatformType.iOS;
                    case RuntimePlatform.OSXPlayer:
                    case RuntimePlatform.OSXEditor:
                        return PlatformType.OSX;
                    default:
                        return PlatformType.Other;
                }
            }
        }
    }
}
