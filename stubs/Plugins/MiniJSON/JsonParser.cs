// Helper of the MiniJSON stand-ins (Facebook.MiniJSON, UnityEngine.Advertisements.MiniJSON): reads JSON text into dictionaries, lists, strings, numbers and booleans.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Plugins {
	internal class JsonParser {
		readonly string m_Text;
		int m_Pos;

		JsonParser (string text) { m_Text = text; }

		// An object is a Dictionary<string, object>, an array a List<object>, a whole number a long,
		// any other number a double. Null when the text is null or not JSON.
		internal static object Parse (string text)
		{
			if (text == null)
				return null;
			JsonParser parser = new JsonParser (text);
			object value;
			if (!parser.TryValue (out value))
				return null;
			parser.SkipSpace ();
			// Text left after the value gives null here, while MiniJSON's Deserialize returns the
			// first value and ignores the rest.
			return parser.m_Pos == text.Length ? value : null;
		}

		bool TryValue (out object value)
		{
			value = null;
			SkipSpace ();
			if (m_Pos >= m_Text.Length)
				return false;
			char c = m_Text[m_Pos];
			switch (c) {
			case '{':
				return TryObject (out value);
			case '[':
				return TryArray (out value);
			case '"':
				string s;
				bool ok = TryString (out s);
				value = s;
				return ok;
			case 't':
				value = true;
				return TryWord ("true");
			case 'f':
				value = false;
				return TryWord ("false");
			case 'n':
				return TryWord ("null");
			default:
				return (c == '-' || char.IsDigit (c)) && TryNumber (out value);
			}
		}

		bool TryObject (out object value)
		{
			Dictionary<string, object> dict = new Dictionary<string, object> ();
			value = dict;
			m_Pos++;
			SkipSpace ();
			if (Take ('}'))
				return true;
			while (true) {
				SkipSpace ();
				string key;
				object item;
				if (m_Pos >= m_Text.Length || m_Text[m_Pos] != '"' || !TryString (out key))
					return false;
				SkipSpace ();
				if (!Take (':') || !TryValue (out item))
					return false;
				dict[key] = item;
				SkipSpace ();
				if (Take ('}'))
					return true;
				if (!Take (','))
					return false;
			}
		}

		bool TryArray (out object value)
		{
			List<object> list = new List<object> ();
			value = list;
			m_Pos++;
			SkipSpace ();
			if (Take (']'))
				return true;
			while (true) {
				object item;
				if (!TryValue (out item))
					return false;
				list.Add (item);
				SkipSpace ();
				if (Take (']'))
					return true;
				if (!Take (','))
					return false;
			}
		}

		bool TryString (out string value)
		{
			value = null;
			StringBuilder sb = new StringBuilder ();
			m_Pos++;
			while (m_Pos < m_Text.Length) {
				char c = m_Text[m_Pos++];
				if (c == '"') {
					value = sb.ToString ();
					return true;
				}
				if (c != '\\') {
					sb.Append (c);
					continue;
				}
				if (m_Pos >= m_Text.Length)
					return false;
				char e = m_Text[m_Pos++];
				switch (e) {
				case '"': case '\\': case '/': sb.Append (e); break;
				case 'b': sb.Append ('\b'); break;
				case 'f': sb.Append ('\f'); break;
				case 'n': sb.Append ('\n'); break;
				case 'r': sb.Append ('\r'); break;
				case 't': sb.Append ('\t'); break;
				case 'u':
					int code;
					if (m_Pos + 4 > m_Text.Length || !int.TryParse (m_Text.Substring (m_Pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
						return false;
					sb.Append ((char)code);
					m_Pos += 4;
					break;
				default:
					return false;
				}
			}
			return false;
		}

		bool TryNumber (out object value)
		{
			value = null;
			int start = m_Pos;
			while (m_Pos < m_Text.Length && "+-0123456789.eE".IndexOf (m_Text[m_Pos]) >= 0)
				m_Pos++;
			string s = m_Text.Substring (start, m_Pos - start);
			long whole;
			// Text with an exponent but no point gives a double here, while MiniJSON parses
			// point-less text as a long and gives 0 when that fails.
			if (s.IndexOfAny (new[] { '.', 'e', 'E' }) < 0 && long.TryParse (s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out whole)) {
				value = whole;
				return true;
			}
			double real;
			if (!double.TryParse (s, NumberStyles.Float, CultureInfo.InvariantCulture, out real))
				return false;
			value = real;
			return true;
		}

		bool TryWord (string word)
		{
			if (string.CompareOrdinal (m_Text, m_Pos, word, 0, word.Length) != 0)
				return false;
			m_Pos += word.Length;
			return true;
		}

		bool Take (char c)
		{
			if (m_Pos < m_Text.Length && m_Text[m_Pos] == c) {
				m_Pos++;
				return true;
			}
			return false;
		}

		void SkipSpace ()
		{
			while (m_Pos < m_Text.Length && char.IsWhiteSpace (m_Text[m_Pos]))
				m_Pos++;
		}
	}
}
