/*
 * Stateless extension helpers for the game client. They turn protocol messages (positions, user
 * info, items, entity kinds, inventories) into log text or model values. They read and write the
 * ';' and '|' separated text whose value parts go through Couple.Parse, and convert between NBT
 * float lists and vectors. They also place and scale Unity objects in local space. Every
 * MonoBehaviour overload forwards to its GameObject counterpart through gameObject. The only
 * shared state is two read-only statics: the language table behind ToCountryCode and
 * ToLocalizedString, and the compiled regex behind SplitByCapitalLetter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using LibNbt.Tags;
using Planet.Controller.Game.HUD;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using Planet.Model.Network.Protobuf.Elements;
using protocol;
using UnityEngine;

namespace Planet.Tools.Extensions
{
    /// <summary>
    /// Helper extension methods.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Maps each listed Unity language to a pair whose First is a two-letter language code and
        /// whose second member is a region code. ToCountryCode indexes the Unknown entry as its
        /// fallback, so that entry must stay or the fallback throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<SystemLanguage, Couple<string, string>> CountryCodes = new Dictionary<SystemLanguage, Couple<string, string>>
        {
            {SystemLanguage.Afrikaans, new Couple<string /*ISO639*/, string /*ISO3166*/>("af", "ZA")},
            {SystemLanguage.Arabic, new Couple<string /*ISO639*/, string /*ISO3166*/>("ar", "SA")},
            {SystemLanguage.Basque, new Couple<string /*ISO639*/, string /*ISO3166*/>("eu", "ES")},
            {SystemLanguage.Belarusian, new Couple<string /*ISO639*/, string /*ISO3166*/>("be", "BY")},
            {SystemLanguage.Bulgarian, new Couple<string /*ISO639*/, string /*ISO3166*/>("bg", "BG")},
            {SystemLanguage.Catalan, new Couple<string /*ISO639*/, string /*ISO3166*/>("ca", "ES")},
            {SystemLanguage.Chinese, new Couple<string /*ISO639*/, string /*ISO3166*/>("zh", "CN")},
            {SystemLanguage.Czech, new Couple<string /*ISO639*/, string /*ISO3166*/>("cs", "CZ")},
            {SystemLanguage.Danish, new Couple<string /*ISO639*/, string /*ISO3166*/>("da", "DK")},
            {SystemLanguage.Dutch, new Couple<string /*ISO639*/, string /*ISO3166*/>("nl", "NL")},
            {SystemLanguage.English, new Couple<string /*ISO639*/, string /*ISO3166*/>("en", "US")},
            {SystemLanguage.Estonian, new Couple<string /*ISO639*/, string /*ISO3166*/>("et", "EE")},
            {SystemLanguage.Faroese, new Couple<string /*ISO639*/, string /*ISO3166*/>("fo", "FO")},
            {SystemLanguage.Finnish, new Couple<string /*ISO639*/, string /*ISO3166*/>("fi", "FI")},
            {SystemLanguage.French, new Couple<string /*ISO639*/, string /*ISO3166*/>("fr", "FR")},
            {SystemLanguage.German, new Couple<string /*ISO639*/, string /*ISO3166*/>("de", "DE")},
            {SystemLanguage.Greek, new Couple<string /*ISO639*/, string /*ISO3166*/>("el", "GR")},
            {SystemLanguage.Hebrew, new Couple<string /*ISO639*/, string /*ISO3166*/>("he", "IL")},
            {SystemLanguage.Hungarian, new Couple<string /*ISO639*/, string /*ISO3166*/>("hu", "HU")},
            {SystemLanguage.Icelandic, new Couple<string /*ISO639*/, string /*ISO3166*/>("is", "IS")},
            {SystemLanguage.Indonesian, new Couple<string /*ISO639*/, string /*ISO3166*/>("id", "ID")},
            {SystemLanguage.Italian, new Couple<string /*ISO639*/, string /*ISO3166*/>("it", "IT")},
            {SystemLanguage.Japanese, new Couple<string /*ISO639*/, string /*ISO3166*/>("ja", "JP")},
            {SystemLanguage.Korean, new Couple<string /*ISO639*/, string /*ISO3166*/>("ko", "KR")},
            {SystemLanguage.Latvian, new Couple<string /*ISO639*/, string /*ISO3166*/>("lv", "LV")},
            {SystemLanguage.Lithuanian, new Couple<string /*ISO639*/, string /*ISO3166*/>("lt", "LT")},
            {SystemLanguage.Norwegian, new Couple<string /*ISO639*/, string /*ISO3166*/>("no", "NO")},
            {SystemLanguage.Polish, new Couple<string /*ISO639*/, string /*ISO3166*/>("pl", "PL")},
            {SystemLanguage.Portuguese, new Couple<string /*ISO639*/, string /*ISO3166*/>("pt", "PT")},
            {SystemLanguage.Romanian, new Couple<string /*ISO639*/, string /*ISO3166*/>("ro", "RO")},
            {SystemLanguage.Russian, new Couple<string /*ISO639*/, string /*ISO3166*/>("ru", "RU")},
            {SystemLanguage.SerboCroatian, new Couple<string /*ISO639*/, string /*ISO3166*/>("sr", "RS")},
            {SystemLanguage.Slovak, new Couple<string /*ISO639*/, string /*ISO3166*/>("sk", "SK")},
            {SystemLanguage.Slovenian, new Couple<string /*ISO639*/, string /*ISO3166*/>("sl", "SI")},
            {SystemLanguage.Spanish, new Couple<string /*ISO639*/, string /*ISO3166*/>("es", "ES")},
            {SystemLanguage.Swedish, new Couple<string /*ISO639*/, string /*ISO3166*/>("sv", "SE")},
            {SystemLanguage.Thai, new Couple<string /*ISO639*/, string /*ISO3166*/>("th", "TH")},
            {SystemLanguage.Turkish, new Couple<string /*ISO639*/, string /*ISO3166*/>("tr", "TR")},
            {SystemLanguage.Ukrainian, new Couple<string /*ISO639*/, string /*ISO3166*/>("uk", "UA")},
            {SystemLanguage.Vietnamese, new Couple<string /*ISO639*/, string /*ISO3166*/>("vi", "VN")},
            {SystemLanguage.Unknown, new Couple<string /*ISO639*/, string /*ISO3166*/>("zz", "ALL")}
        };

        /// <summary>
        /// Regex to split Camel Case into tokens.
        /// http://stackoverflow.com/questions/5796383/insert-spaces-between-words-on-a-camel-cased-token
        /// </summary>
        private static readonly Regex SplitByCapitalLetterRegex =
            new Regex(@"(?<=[A-Z])(?=[A-Z][a-z])|(?<=[^A-Z])(?=[A-Z])|(?<=[A-Za-z])(?=[^A-Za-z])", RegexOptions.Compiled);

        /// <summary>
        /// The ConvertToString overloads build one-line log text by reading message fields
        /// directly, so a null message throws NullReferenceException.
        /// </summary>
        public static string ConvertToString(this pChunkPosition chunkPosition)
        {
            return String.Format("chunkPosition [x:{0}; z:{1}]", chunkPosition.x, chunkPosition.z);
        }

        public static string ConvertToString(this pMapPosition mapPosition)
        {
            // Chunk coordinates come first, then the local x, y, z inside that chunk, then pitch
            // and yaw joined by a colon, e.g. 'rotation:10:90'.
            return String.Format("chunkPosition [x:{0}; z:{1}] localPosition [x:{2}; y:{3}; z:{4}] rotation:{5}:{6}",
                                 mapPosition.chunk_position.x, mapPosition.chunk_position.z,
                                 mapPosition.x, mapPosition.y, mapPosition.z,
                                 mapPosition.pitch, mapPosition.yaw);
        }

        public static string ConvertToString(this pUserInfo userInfo)
        {
            return String.Format("userId:{0}; nickname:{1}", userInfo.id, userInfo.nickname);
        }

        public static string Dump(this StackTrace st, int length = int.MaxValue)
        {
            // Each of the four Planet namespace prefixes becomes a two-letter tag to shorten the
            // trace.
            var stackText = st.ToString().Replace("Planet.Model", "PM")
                                        .Replace("Planet.Service", "PS")
                                        .Replace("Planet.Controller", "PC")
                                        .Replace("Planet.View", "PV");
            // MathU.Min gets the requested length and the text length, and Substring keeps that
            // many characters from the start; the default int.MaxValue is meant to keep the whole
            // text.
            return stackText.Substring(0, MathU.Min(length, stackText.Length));
        }

        /// <summary>
        /// Parse string to Dictionary.
        /// To format 'Key1|Value1;Key2|Value2;Key3|Value3' (example, semicolon-separated string).
        /// </summary>
        public static Dictionary<int, Couple<string, int>> FromSemicolonSeparatedStringToDictionary(this string str)
        {
            // An empty input gives one empty segment, which fails the two-part check below, so the
            // result is an empty dictionary; a null input throws on Split.
            var pairsKeyValue = str.Split(';');
            var result = new Dictionary<int, Couple<string, int>>(pairsKeyValue.Length);
            foreach (var pairKeyValue in pairsKeyValue)
            {
                var splitedKeyValue = pairKeyValue.Split('|');
                // Segments without exactly one '|', such as the empty piece after a trailing ';'
                // or 'a|b|c', are skipped without any log entry.
                if (splitedKeyValue.Length != 2)
                {
                    continue;
                }

                var tempKey = splitedKeyValue[0];
                var tempValue = new Couple<string, int>();
                int parsedKey;
                // The value part is parsed first, then the key; both must succeed. Add throws
                // ArgumentException when a key repeats, e.g. two segments that both start with
                // '1|'.
                if (tempValue.Parse(splitedKeyValue[1])
                    && int.TryParse(tempKey, out parsedKey))
                {
                    result.Add(parsedKey, tempValue);
                }
                else
                {
                    // A failed segment is logged and dropped, and the dictionary keeps the entries
                    // that did parse.
                    SLogger.LogError(SLogger.LogComponents.GameConfiguration, "Can't parse FromSemicolonSeparatedStringToDictionary");
                }
            }
            return result;
        }

        /// <summary>
        /// Parse string to List.
        /// To format 'Item1;Item2;Item3' (example, semicolon-separated string).
        /// </summary>
        public static List<Couple<string, int>> FromSemicolonSeparatedStringToList(this string str)
        {
            // Unlike the dictionary parser, each whole segment goes straight to Couple.Parse, and
            // failures are dropped silently without logging.
            var pairsKeyValue = str.Split(';');
            var result = new List<Couple<string, int>>(pairsKeyValue.Length);
            foreach (var pairKeyValue in pairsKeyValue)
            {
                var item = new Couple<string, int>();
                if (item.Parse(pairKeyValue))
                {
                    result.Add(item);
                }
            }
            return result;
        }

        /// <summary>
        /// Get local position.
        /// </summary>
        /// <param name="go">GameObject</param>
        /// <returns></returns>
        public static Vector3 GetLocalPosition(this GameObject go)
        {
            return go.transform.localPosition;
        }

        /// <summary>
        /// Get local position.
        /// </summary>
        /// <param name="mb">MonoBehaviour</param>
        /// <returns></returns>
        public static Vector3 GetLocalPosition(this MonoBehaviour mb)
        {
            return mb.gameObject.GetLocalPosition();
        }

        public static bool HasFlag(this HUDController.ReadyFlags value, HUDController.ReadyFlags flag)
        {
            // True when value and flag share any set bit, not only when every bit of flag is
            // present; a zero flag always gives false.
            return (value & flag) != 0;
        }

        /// <summary>
        /// Установить позицию GameObject позади указанного с отступом.
        /// </summary>
        /// <param name="go">GameObject для позиционирования.</param>
        /// <param name="previous">GameObject за которым будет следовать изменяемый объект.</param>
        /// <param name="offset">Отступ от последнего объекта.</param>
        public static void SetAfter(this GameObject go, GameObject previous, Vector2 offset)
        {
            // Only x and y are offset. The two-argument Vector3 constructor sets z to 0, so the
            // object's z is replaced, not kept.
            go.SetLocalPosition(new Vector3(previous.transform.localPosition.x + offset.x, previous.transform.localPosition.y + offset.y));
        }

        /// <summary>
        /// Установить позицию GameObject позади указанного с отступом.
        /// </summary>
        /// <param name="mb">GameObject для позиционирования.</param>
        /// <param name="previous">GameObject за которым будет следовать изменяемый объект.</param>
        /// <param name="offset">Отступ от последнего объекта.</param>
        public static void SetAfter(this MonoBehaviour mb, MonoBehaviour previous, Vector2 offset)
        {
            mb.gameObject.SetAfter(previous.gameObject, offset);
        }

        /// <summary>
        /// Установка положения после другого элемента
        /// </summary>
        /// <param name="mb"></param>
        /// <param name="direction">Требуемое положение относительно существующего.</param>
        /// <param name="lastItem">Точка позициониирования.</param>
        /// <param name="offset">Отступ в пикселях.</param>
        public static void SetAfter(this MonoBehaviour mb,
            SetAfterDirection direction,
            MonoBehaviour lastItem,
            float offset)
        {
            mb.gameObject.SetAfter(direction, lastItem.gameObject, offset);
        }

        /// <summary>
        /// Установка положения после другого элемента
        /// </summary>
        /// <param name="go"></param>
        /// <param name="direction">Требуемое положение относительно существующего.</param>
        /// <param name="lastItem">Точка позициониирования.</param>
        /// <param name="offset">Отступ в пикселях.</param>
        public static void SetAfter(this GameObject go,
            SetAfterDirection direction,
            GameObject lastItem,
            float offset)
        {
            // With no neighbour the object goes to the local origin, as the first item of a
            // layout. Unity's == also treats a destroyed object as null here.
            if (lastItem == null)
            {
                go.SetLocalPosition(Vector3.zero);
                return;
            }
            // Starting from the current position keeps z as it is; only x and y are overwritten
            // below.
            Vector3 curLocalPosition = go.GetLocalPosition();
            var lastItemY = lastItem.GetLocalPosition().y;
            var lastItemX = lastItem.GetLocalPosition().x;
            // The offset is applied on one axis and the other axis is aligned with lastItem. For
            // lastItem at (10, 50) and offset 20: Bottom gives (10, 30), Top (10, 70), Left (-10,
            // 50), Right (30, 50).
            switch (direction)
            {
                case SetAfterDirection.Bottom:
                    curLocalPosition.y = lastItemY - offset;
                    curLocalPosition.x = lastItemX;
                    break;
                case SetAfterDirection.Top:
                    curLocalPosition.y = lastItemY + offset;
                    curLocalPosition.x = lastItemX;
                    break;

                case SetAfterDirection.Left:
                    curLocalPosition.y = lastItemY;
                    curLocalPosition.x = lastItemX - offset;
                    break;
                case SetAfterDirection.Right:
                    curLocalPosition.y = lastItemY;
                    curLocalPosition.x = lastItemX + offset;
                    break;
                default:
                    // Any other value, such as one cast from an unlisted integer, throws before
                    // the position is touched.
                    throw new ArgumentOutOfRangeException("direction");
            }
            go.SetLocalPosition(curLocalPosition);
        }

        /// <summary>
        /// Set local position.
        /// </summary>
        /// <param name="go">GameObject.</param>
        /// <param name="position">New position.</param>
        public static void SetLocalPosition(this GameObject go, Vector3 position)
        {
            go.transform.localPosition = position;
        }

        /// <summary>
        /// Set local position.
        /// </summary>
        /// <param name="mb">MonoBehaviour.</param>
        /// <param name="position">New position.</param>
        public static void SetLocalPosition(this MonoBehaviour mb, Vector3 position)
        {
            mb.gameObject.SetLocalPosition(position);
        }

        /// <summary>
        /// Set local position with new x-value.
        /// </summary>
        /// <param name="go">GameObject.</param>
        /// <param name="x">New x value.</param>
        public static void SetLocalPositionX(this GameObject go, float x)
        {
            // Keeps the current y, but the two-argument constructor resets z to 0.
            go.SetLocalPosition(new Vector3(x, go.transform.localPosition.y));
        }

        /// <summary>
        /// Set local position with new x-value.
        /// </summary>
        /// <param name="mb">MonoBehaviour.</param>
        /// <param name="x">New x value.</param>
        public static void SetLocalPositionX(this MonoBehaviour mb, float x)
        {
            mb.gameObject.SetLocalPositionX(x);
        }

        /// <summary>
        /// Set local position with new y-value.
        /// </summary>
        /// <param name="go">GameObject.</param>
        /// <param name="y">New y value.</param>
        public static void SetLocalPositionY(this GameObject go, float y)
        {
            // Keeps the current x, but z becomes 0.
            go.SetLocalPosition(new Vector3(go.transform.localPosition.x, y));
        }

        /// <summary>
        /// Set local position with new y-value.
        /// </summary>
        /// <param name="mb">MonoBehaviour.</param>
        /// <param name="y">New y value.</param>
        public static void SetLocalPositionY(this MonoBehaviour mb, float y)
        {
            mb.gameObject.SetLocalPositionY(y);
        }

        /// <summary>
        /// Set local scale.
        /// </summary>
        /// <param name="go">GameObject.</param>
        /// <param name="localScale">New scale.</param>
        public static void SetLocalScale(this GameObject go, Vector3 localScale)
        {
            go.transform.localScale = localScale;
        }

        /// <summary>
        /// Set local scale.
        /// </summary>
        /// <param name="go">GameObject.</param>
        /// <param name="localScale">New scale.</param>
        public static void SetLocalScale(this GameObject go, float localScale)
        {
            // Uniform scale: 2 gives (2, 2, 2).
            go.transform.localScale = Vector3.one * localScale;
        }

        /// <summary>
        /// Set local scale.
        /// </summary>
        /// <param name="mb">MonoBehaviour.</param>
        /// <param name="localScale">New scale.</param>
        public static void SetLocalScale(this MonoBehaviour mb, Vector3 localScale)
        {
            mb.gameObject.SetLocalScale(localScale);
        }

        /// <summary>
        /// Set local scale.
        /// </summary>
        /// <param name="mb">MonoBehaviour.</param>
        /// <param name="localScale">New scale.</param>
        public static void SetLocalScale(this MonoBehaviour mb, float localScale)
        {
            mb.gameObject.SetLocalScale(localScale);
        }

        /// <summary>
        /// Split string to tokens by Capital letters and replase to space.
        /// Example: 'ThisMightBeAClassName' -> 'This Might Be A Class Name'.
        /// </summary>
        public static string SplitByCapitalLetter(this string input)
        {
            // The regex matches zero-width boundaries: before an uppercase letter that starts a
            // lowercase run after another uppercase, before any uppercase after a non-uppercase,
            // and between a letter and a non-letter. A space is inserted at each match and nothing
            // is removed, so 'Level2Name' becomes 'Level 2 Name' and 'HTTPServer' becomes 'HTTP
            // Server'.
            return SplitByCapitalLetterRegex.Replace(input, " ");
        }

        public static float TicksToSeconds(this long tick)
        {
            // Counts 20 ticks as one second, so 40 ticks give 2.0 and 5 give 0.25; the float
            // divisor keeps fractions.
            return tick / 20F;
        }

        public static List<pItemStack> ToArmorList(this pInventory inventory)
        {
            // With one stack or none the result is null, not an empty list, so callers must check
            // for null.
            if (inventory.item_stacks.Count <= 1)
            {
                return null;
            }

            var itemStacks = new List<pItemStack>();
            // Starts at 1, so index 0 is left out: five stacks give the four at indices 1 to 4.
            for (var i = 1; i < inventory.item_stacks.Count; i++)
            {
                itemStacks.Add(inventory.item_stacks[i]);
            }
            return itemStacks;
        }

        /// <summary>
        /// Convert string format Camel Case.
        /// </summary>
        public static string ToCamelCase(this object objString)
        {
            // Works on any object through ToString. Text shorter than two characters comes back
            // unchanged, even lowercase or a lone separator.
            var s = objString.ToString();

            if (s.Length < 2)
            {
                return s;
            }

            // Everything is lowercased before splitting on '_' and ' ' with empty pieces dropped.
            // 'MAX_STACK size' becomes 'MaxStackSize', but inner capitals are lost, so 'myValue'
            // becomes 'Myvalue'. Input made only of separators, such as '__', leaves no pieces and
            // the method returns null.
            var ss = s.ToLower().Split(new[] { '_', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Starts as null; string concatenation treats null as empty, so the first += works.
            string res = null;

            foreach (var c in ss)
            {
                res += Char.ToUpper(c[0]);
                res += c.Substring(1);
            }
            return res;
        }

        public static Couple<string, string> ToCountryCode(this SystemLanguage language)
        {
            Couple<string, string> countryCode;
            // Languages absent from the table get the Unknown pair instead of an exception.
            if (CountryCodes.TryGetValue(language, out countryCode))
            {
                return countryCode;
            }
            return CountryCodes[SystemLanguage.Unknown];
        }

        /// <summary>
        /// The language's own name for itself, as a language menu lists it ("Deutsch", "Русский"),
        /// with a capital first letter; the enum's name when the system knows no such language.
        /// </summary>
        public static string ToLocalizedString(this SystemLanguage language)
        {
            string nativeName;
            try
            {
                // Only the language code (First) is used, not the region.
                nativeName = CultureInfo.GetCultureInfo(language.ToCountryCode().First).NativeName;
            }
            catch (ArgumentException)
            {
                return language.ToString();
            }
            // An empty name would make nativeName[0] throw, so it falls back as well.
            if (string.IsNullOrEmpty(nativeName))
            {
                return language.ToString();
            }
            // Only the first character is uppercased, using the current culture; the rest stays as
            // the culture reports it, e.g. 'русский' becomes 'Русский'.
            return Char.ToUpper(nativeName[0]) + nativeName.Substring(1);
        }

        public static string ToHex(this Color color)
        {
            // Each channel is scaled by 255 and truncated, not rounded, and alpha is ignored. (1,
            // 0.5, 0) gives 255, 127, 0 and the text '[FF7F00]', the bracketed color markup NGUI
            // labels read.
            return String.Format("[{0:X2}{1:X2}{2:X2}]", (int)(color.r * 255), (int)(color.g * 255), (int)(color.b * 255));
        }

        /// <summary>
        /// Convert array of floats to NbtList.
        /// </summary>
        public static NbtList ToNbtList(this float[] floatArray)
        {
            var nbtList = new NbtList();
            for (var i = 0; i < floatArray.Length; i++)
            {
                // Elements are added unnamed (null name), as NBT list entries carry no names, in
                // array order.
                nbtList.Tags.Add(new NbtFloat(null, floatArray[i]));
            }
            return nbtList;
        }

        public static pItem ToPItem(this BlockData blockData)
        {
            return new pItem { type = (int)blockData.Id, metadata = (int)blockData.Metadata };
        }

        public static pItem ToPItem(this ItemStack itemStack)
        {
            // For item stacks the damage value fills the protocol's metadata field.
            return new pItem { type = (int)itemStack.Item.Id, metadata = (int)itemStack.ItemDamage };
        }

        public static pMapEntityType ToPType(this EntityType type)
        {
            // Young and adult variants collapse into one network type, e.g. Piglet and Pig both
            // become Pig, and Wolfling and WolflingChild become Wolf.
            switch (type)
            {
                case EntityType.Rabbit:
                case EntityType.RabbitChild:
                    return pMapEntityType.Rabbit;

                case EntityType.Calf:
                case EntityType.Cow:
                    return pMapEntityType.Cow;

                case EntityType.Pig:
                case EntityType.Piglet:
                    return pMapEntityType.Pig;

                case EntityType.Lamb:
                case EntityType.Sheep:
                    return pMapEntityType.Sheep;

                case EntityType.Spider:
                    return pMapEntityType.Spider;

                case EntityType.Zombie:
                case EntityType.ZombieBaby:
                    return pMapEntityType.Zombie;

                case EntityType.Item:
                    return pMapEntityType.Item;

                case EntityType.Creeper:
                    return pMapEntityType.Creeper;

                case EntityType.Slime:
                    return pMapEntityType.Slime;

                case EntityType.Chick:
                case EntityType.Chicken:
                    return pMapEntityType.Chicken;

                case EntityType.TNT:
                    return pMapEntityType.Tnt;

                case EntityType.Skeleton:
                    return pMapEntityType.Skeleton;

                case EntityType.Arrow:
                    return pMapEntityType.Arrow;

                case EntityType.Egg:
                    return pMapEntityType.Egg;

                case EntityType.SplashPotion:
                    return pMapEntityType.ThrownPotion;

                case EntityType.Lightning:
                    return pMapEntityType.LightningBolt;

                case EntityType.FallingBlock:
                    return pMapEntityType.FallingBlock;

                case EntityType.Witch:
                    return pMapEntityType.Witch;

                case EntityType.Snowball:
                    return pMapEntityType.Snowball;

                case EntityType.Fireball:
                    return pMapEntityType.Snowball;

                case EntityType.Blaze:
                    return pMapEntityType.Skeleton;

                case EntityType.ZombiePigman:
                case EntityType.ZombiePigmanBaby:
                    return pMapEntityType.PigZombie;

                case EntityType.Enderman:
                    return pMapEntityType.EnderMan;

                case EntityType.FishingHook:
                    return pMapEntityType.Hook;

                case EntityType.Ocelot:
                case EntityType.OcelotKitten:
                    return pMapEntityType.Ocelot;

                case EntityType.Silverfish:
                    return pMapEntityType.Silverfish;

                case EntityType.IronGolem:
                    return pMapEntityType.IronGolem;

                case EntityType.Wolf:
                case EntityType.Wolfling:
                case EntityType.WolflingChild:
                    return pMapEntityType.Wolf;

                case EntityType.GhastFireball:
                    return pMapEntityType.FireballGhast;

                case EntityType.Ghast:
                    return pMapEntityType.Ghast;

                default:
                    // Any kind not listed throws, with the kind's name passed as the exception's
                    // parameter name.
                    throw new ArgumentOutOfRangeException(type.ToString());
            }
        }

        /// <summary>
        /// Convert Vector3 to 2D rect relative to axis
        /// </summary>
        public static Rect? ToRectByAxis(this Vector3 point, Vector2 size, Vector3 axis)
        {
            // The first axis component whose magnitude exceeds 1e-6 picks the plane, and the other
            // two point coordinates become the rect's position. Axis (0, 1, 0), point (3, 7, 9)
            // and size (2, 4) give Rect(3, 9, 2, 4). x is tested before y and z, so (1, 1, 0)
            // still uses the y-z plane.
            if (Math.Abs(axis.x) > 1e-6f) return new Rect(point.y, point.z, size.x, size.y);
            if (Math.Abs(axis.y) > 1e-6f) return new Rect(point.x, point.z, size.x, size.y);
            if (Math.Abs(axis.z) > 1e-6f) return new Rect(point.x, point.y, size.x, size.y);

            // A zero or near-zero axis selects no plane, so the result is null.
            return null;
        }

        /// <summary>
        /// Parse List to string.
        /// To format 'Item1;Item2;Item3' (example, semicolon-separated string).
        /// </summary>
        [DebuggerStepThrough]
        public static string ToSemicolonSeparatedString<T>(this List<T> list)
        {
            if (list == null)
            {
                // A null list is logged as an exception and yields an empty string instead of
                // throwing; an empty list also ends as an empty string through the loop.
                SLogger.LogException(new ArgumentNullException("list"));
                return string.Empty;
            }

            var result = new StringBuilder();

            for (var i = 0; i < list.Count; i++)
            {
                var item = list[i];
                // Append writes each item's ToString(), and a null item adds nothing. A ';' goes
                // only between items, so [1, 2, 3] gives '1;2;3'.
                result.Append(item);
                if ((i + 1) < list.Count)
                {
                    result.Append(";");
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Parse Dictionary to string.
        /// To format 'Key1|Value1;Key2|Value2;Key3|Value3' (example, semicolon-separated string).
        /// </summary>
        [DebuggerStepThrough]
        public static string ToSemicolonSeparatedString<TKey, TValue>(this Dictionary<TKey, TValue> dictionary)
        {
            if (dictionary == null)
            {
                SLogger.LogException(new ArgumentNullException("dictionary"));
                return string.Empty;
            }

            var result = new StringBuilder();

            // The counter tracks position in the enumeration so no ';' follows the last pair. {1:
            // a, 2: b} gives '1|a;2|b', in the dictionary's enumeration order.
            var i = 0;
            foreach (var pairKeyValue in dictionary)
            {
                var value = pairKeyValue.Value;
                result.Append(pairKeyValue.Key);
                result.Append("|");
                result.Append(value);
                if ((i + 1) < dictionary.Count)
                {
                    result.Append(";");
                }
                i++;
            }

            return result.ToString();
        }

        public static string ToString<TEnum>(this IEnumerable<TEnum> source, string separator) where TEnum : struct
        {
            // The struct constraint admits any value type, so the enum requirement is checked at
            // run time, before the null arguments are.
            if (!typeof(TEnum).IsEnum)
            {
                throw new InvalidOperationException("TEnum must be an enumeration type. ");
            }
            if (source == null || separator == null)
            {
                throw new ArgumentNullException();
            }
            // Values with no named member, such as a number cast to the enum, are dropped, so
            // [Mode.A, (Mode)99] joined with ', ' gives just 'A'.
            var values = source.Where(e => Enum.IsDefined(typeof(TEnum), e)).Select(n => Enum.GetName(typeof(TEnum), n)).ToArray();
            return string.Join(separator, values);
        }

        public static int ToTDL(this BlockData blockData)
        {
            return TDLBlockParser.PackTDL(blockData.Id, blockData.Metadata, blockData.BlockLight);
        }

        /// <summary>
        /// Convert Vector3 to 2D vector relative to axis
        /// </summary>
        public static Vector2 ToV2ByAxis(this Vector3 point, Vector3 axis = default(Vector3))
        {
            // An x axis maps to (y, z) and a z axis to (x, y). A y axis, a zero axis and the
            // default parameter all fall through to (x, z), so point (3, 7, 9) with no axis gives
            // (3, 9); unlike ToRectByAxis, there is no null case.
            if (Math.Abs(axis.x) > 1e-6f) return new Vector2(point.y, point.z);
            if (Math.Abs(axis.z) > 1e-6f) return new Vector2(point.x, point.y);
            return new Vector2(point.x, point.z);
        }

        /// <summary>
        /// Convert array of NbtFloat to Vector2.
        /// </summary>
        public static Vector2 ToVector2(this NbtList nbtList)
        {
            // Expects at least two float tags, read as x then y.
            float x = nbtList.Get<NbtFloat>(0).Value;
            float y = nbtList.Get<NbtFloat>(1).Value;
            return new Vector2(x, y);
        }

        /// <summary>
        /// Convert array of floats to Vector3.
        /// </summary>
        public static Vector3 ToVector3(this NbtList nbtList)
        {
            // Expects three float tags in x, y, z order, the layout ToNbtList writes for a
            // three-element array.
            var x = nbtList.Get<NbtFloat>(0);
            var y = nbtList.Get<NbtFloat>(1);
            var z = nbtList.Get<NbtFloat>(2);
            return new Vector3(x.Value, y.Value, z.Value);
        }
    }
}
