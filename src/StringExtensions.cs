/// <summary>
/// Checks of the names players type: world names and nicknames.
/// </summary>
public static class StringExtensions
{
    /// <summary>
    /// Characters a file name cannot hold on some system; a world name names its save folder.
    /// </summary>
    private const string SpecialCharacters = "\\/:*?\"<>|";

    /// <summary>
    /// True when every character is in the 7-bit ASCII range.
    /// </summary>
    public static bool IsASCIIString(this string value)
    {
        foreach (var c in value)
        {
            if (c > 127)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// True when the name holds no control character and none of the characters a file name
    /// cannot hold.
    /// </summary>
    public static bool IsAllowedName(this string value)
    {
        foreach (var c in value)
        {
            if (char.IsControl(c) || SpecialCharacters.IndexOf(c) >= 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The index of the first character a nickname may not hold, or -1 when there is none.
    /// Letters, digits, spaces, '_' and '-' are allowed; the caller trims the name afterwards.
    /// </summary>
    public static int ValidateUserName(this string value)
    {
        for (var i = 0; i < value.Length; i++)
        {
            var c = value[i];
            if (!char.IsLetterOrDigit(c) && c != ' ' && c != '_' && c != '-')
            {
                return i;
            }
        }
        return -1;
    }
}
