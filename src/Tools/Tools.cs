using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Planet.Enums;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using Planet.View.UIRootInheritor;
using UnityEngine;
using Random = System.Random;

namespace Planet.Tools
{
    /// <summary>
    /// Helpers shared across the game: interface margins and scale, locale codes, enum parsing,
    /// weighted random choice, angle clamping and hashing.
    /// </summary>
    public static class Tools
    {
        /// <summary>
        /// Gap between neighbouring widgets of a window, in NGUI units.
        /// </summary>
        public const int SmallMargin = 5;

        /// <summary>
        /// Gap between a window's edge and its content, in NGUI units.
        /// </summary>
        public const int BigMargin = 10;

        /// <summary>
        /// Random choices are made on the singleplayer server's threads as well as the main one,
        /// so they share one generator under a lock.
        /// </summary>
        private static readonly Random RandomGenerator = new Random();

        private static UIRootInheritor _uiRoot;

        /// <summary>
        /// Seconds since the Unix epoch.
        /// </summary>
        public static double CurrentTimeInSeconds
        {
            get { return (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds; }
        }

        /// <summary>
        /// ISO 639 code of the device's language; servers are addressed as "prefix.host" and
        /// players and spawn zones are labelled with it.
        /// </summary>
        public static string LocalePrefix
        {
            get { return UnityEngine.Application.systemLanguage.ToCountryCode().First; }
        }

        /// <summary>
        /// NGUI units per screen pixel. The interface root keeps NGUI's pixel-perfect scaling, so
        /// one unit is one pixel.
        /// </summary>
        public static float NGUIScreenRatio
        {
            get { return 1f; }
        }

        /// <summary>
        /// The screen's width (X) and height (Z) in NGUI units.
        /// </summary>
        public static Vector2i NGUIScreenResolution
        {
            get
            {
                return new Vector2i(Mathf.RoundToInt(Screen.width * NGUIScreenRatio),
                    Mathf.RoundToInt(Screen.height * NGUIScreenRatio));
            }
        }

        /// <summary>
        /// The root of the interface. The root's script is taken from the scene's root object and
        /// put on it when the object came without it.
        /// </summary>
        public static UIRootInheritor UIRoot
        {
            get
            {
                if (_uiRoot == null)
                {
                    GameObject root = GameObject.Find(Constants.Uniject.UiRoot);
                    _uiRoot = root.GetComponent<UIRootInheritor>() ?? root.AddComponent<UIRootInheritor>();
                }
                return _uiRoot;
            }
        }

        /// <summary>
        /// Maps an Euler angle in degrees to [-180, 180) and limits it to [-limit, limit].
        /// </summary>
        public static float ClampAngle(float angle, float limit)
        {
            angle = Mathf.Repeat(angle + 180f, 360f) - 180f;
            return Mathf.Clamp(angle, -limit, limit);
        }

        /// <summary>
        /// The value named by the text, ignoring case; the fallback when the text names none.
        /// </summary>
        public static T EnumTryParse<T>(string value, T defaultValue) where T : struct
        {
            T result;
            if (string.IsNullOrEmpty(value) || !Enum.TryParse(value.Trim(), true, out result) ||
                !Enum.IsDefined(typeof(T), result))
            {
                return defaultValue;
            }
            return result;
        }

        /// <summary>
        /// The MD5 hash of the text's UTF-8 bytes as lower-case hex.
        /// </summary>
        public static string GenerateMD5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                var builder = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    builder.Append(b.ToString("x2"));
                }
                return builder.ToString();
            }
        }

        /// <summary>
        /// ISO 3166 code of the country a language is spoken in, which names its flag sprite;
        /// "ALL" for a language code that is not known.
        /// </summary>
        public static string GetCountryPrefix(string language)
        {
            return GetSystemLanguage(language).ToCountryCode().Second;
        }

        /// <summary>
        /// The index of one weight, chosen at random with chances in proportion to the weights.
        /// </summary>
        public static int GetIndexByWeight(float[] weights)
        {
            float total = 0f;
            foreach (float weight in weights)
            {
                total += weight;
            }
            float point;
            lock (RandomGenerator)
            {
                point = (float) RandomGenerator.NextDouble() * total;
            }
            for (int i = 0; i < weights.Length; i++)
            {
                if (point < weights[i])
                {
                    return i;
                }
                point -= weights[i];
            }
            // Rounding can leave the point just past the last weight.
            return weights.Length - 1;
        }

        /// <summary>
        /// One item of the list or array, each as likely as the others.
        /// </summary>
        public static T GetRandomItem<T>(this IList<T> items)
        {
            lock (RandomGenerator)
            {
                return items[RandomGenerator.Next(items.Count)];
            }
        }

        /// <summary>
        /// The language of an ISO 639 code; Unknown for a code that is not known.
        /// </summary>
        public static SystemLanguage GetSystemLanguage(string language)
        {
            foreach (SystemLanguage systemLanguage in Enum.GetValues(typeof(SystemLanguage)))
            {
                if (systemLanguage != SystemLanguage.Unknown &&
                    string.Equals(systemLanguage.ToCountryCode().First, language, StringComparison.OrdinalIgnoreCase))
                {
                    return systemLanguage;
                }
            }
            return SystemLanguage.Unknown;
        }

        /// <summary>
        /// True for a dotted IPv4 address: four decimal numbers from 0 to 255.
        /// </summary>
        public static bool ValidateIPv4(string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                return false;
            }
            string[] parts = address.Split('.');
            if (parts.Length != 4)
            {
                return false;
            }
            foreach (string part in parts)
            {
                byte value;
                if (part.Length == 0 || part.Length > 3 || !byte.TryParse(part, out value))
                {
                    return false;
                }
                foreach (char c in part)
                {
                    if (c < '0' || c > '9')
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
