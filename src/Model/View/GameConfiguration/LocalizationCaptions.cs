/*
 * Holds top and bottom text for one language, read from XML elements and a language-code
 * attribute.
 */
using Planet.Enums;
using System.Xml.Serialization;

namespace Planet.Model.View.GameConfiguration
{
	public class LocalizationCaptions
	{
		public LocalizationCaptions()
		{
		}

		[XmlElement("top")]
		public string Top { get; set; }

		[XmlElement("bottom")]
		public string Bottom { get; set; }

		[XmlAttribute("languageCode")]
		public LanguageCode LanguageCode { get; set; }
	}
}
