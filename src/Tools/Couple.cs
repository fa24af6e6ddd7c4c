using System;
using System.Collections.Generic;
using System.Globalization;

namespace Planet.Tools
{
    /// <summary>
    /// A pair of values compared by value. Its text form is "First:Second" (a server address
    /// reads "host:port"), which Parse reads back.
    /// </summary>
    public class Couple<T1, T2>
    {
        private const char Separator = ':';

        public Couple()
        {
        }

        public Couple(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }

        public T1 First { get; private set; }

        public T2 Second { get; private set; }

        public void Set(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }

        /// <summary>
        /// Splits at the last ':' and converts both parts; on any failure returns false and leaves
        /// the couple as it was.
        /// </summary>
        public bool Parse(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            var index = text.LastIndexOf(Separator);
            if (index <= 0 || index == text.Length - 1)
            {
                return false;
            }
            object first;
            object second;
            if (!TryConvert(text.Substring(0, index).Trim(), typeof(T1), out first)
                || !TryConvert(text.Substring(index + 1).Trim(), typeof(T2), out second))
            {
                return false;
            }
            First = (T1)first;
            Second = (T2)second;
            return true;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", First, Separator, Second);
        }

        public override bool Equals(object obj)
        {
            var other = obj as Couple<T1, T2>;
            return !ReferenceEquals(other, null)
                   && EqualityComparer<T1>.Default.Equals(First, other.First)
                   && EqualityComparer<T2>.Default.Equals(Second, other.Second);
        }

        public override int GetHashCode()
        {
            return (EqualityComparer<T1>.Default.GetHashCode(First) * 397) ^ EqualityComparer<T2>.Default.GetHashCode(Second);
        }

        public static bool operator ==(Couple<T1, T2> left, Couple<T1, T2> right)
        {
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator !=(Couple<T1, T2> left, Couple<T1, T2> right)
        {
            return !(left == right);
        }

        private static bool TryConvert(string text, Type type, out object value)
        {
            value = null;
            if (text.Length == 0)
            {
                return false;
            }
            try
            {
                var target = Nullable.GetUnderlyingType(type) ?? type;
                value = target.IsEnum ? Enum.Parse(target, text, true) : Convert.ChangeType(text, target, CultureInfo.InvariantCulture);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
            catch (InvalidCastException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }
}
