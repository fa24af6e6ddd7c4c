/*
 * Describes the server behind a game mode as read from XML: address, port, id, critical and
 * recommended client versions, and update notes for each language. Both versions default to 53
 * when the XML does not set them. UpdateInfo picks the note for the current language. With no
 * match it falls back to a generic message chosen by UpdateUrgency, which is not read from XML.
 */
using Planet.Enums;
using Planet.Tools;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Planet.Model.View.GameConfiguration
{
	public class GameConfigurationServer
	{
		private int _criticalVersion = 53;
		private int _mainRoomId = 1;
		private int _recommendedVersion = 53;
		private List<LocalizationCaptions> _updateInfos = new List<LocalizationCaptions>();

		[XmlIgnore]
		public Couple<string, int> FullAddress
		{
			// A port of 0 is replaced with 443, and 0 is also the value when the attribute is
			// missing, e.g. port 0 yields (Address, 443).
			get { return new Couple<string, int>(Address, Port == 0 ? 443 : Port); }
		}

		public LocalizationCaptions UpdateInfo
		{
			get
			{
				LanguageCode code = LangResources.CurrentLanguage;
				List<LocalizationCaptions> captions = UpdateInfos.Where(c => c.LanguageCode == code).ToList();

				if (captions.Count > 1)
				{
					SLogger.LogError(SLogger.LogComponents.GameConfiguration, $"There is more than one update info for {ToString()} language {code}! Taking first of course.");
				}

				LocalizationCaptions caption = captions.FirstOrDefault();

				// The fallback fills only Top and leaves LanguageCode at the enum default. It is
				// not stored, so every read without a match logs again.
				if (caption == null)
				{
					SLogger.LogError(SLogger.LogComponents.GameConfiguration, $"There is no update info for {ToString()} language {code}!");
					caption = new LocalizationCaptions
					{
						Top = UpdateUrgency == ClientUpdateUrgency.Critical ? LangResources.Messages.CriticalUpdateAvailable : LangResources.Messages.UpdateAvailable,
					};
				}

				return caption;
			}
		}

		[XmlIgnore]
		public ClientUpdateUrgency UpdateUrgency { get; set; }

		[XmlAttribute("address")]
		public string Address { get; set; }

		[XmlAttribute("criticalVersion")]
		public int CriticalVersion
		{
			get { return _criticalVersion; }
			set { _criticalVersion = value; }
		}

		[XmlAttribute("id")]
		public int Id { get; set; }

		[XmlElement("updateInfo")]
		public List<LocalizationCaptions> UpdateInfos
		{
			get { return _updateInfos; }
			set { _updateInfos = value; }
		}

		[XmlAttribute("port")]
		public int Port { get; set; }

		[XmlAttribute("recommendedVersion")]
		public int RecommendedVersion
		{
			get { return _recommendedVersion; }
			set { _recommendedVersion = value; }
		}

		public override string ToString()
		{
			// Prints the address and effective port pair, which UpdateInfo's error messages also
			// use.
			return FullAddress.ToString();
		}
	}
}
