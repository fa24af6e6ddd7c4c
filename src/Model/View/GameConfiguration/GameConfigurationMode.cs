/*
 * Describes one selectable game mode as read from XML: its type, room and server ids, image,
 * camera distance and captions for each language. Captions are looked up by language through
 * GetCaptions. When no caption matches, GetCaptions builds localized defaults from the mode type.
 * CurrentCaptions and ToString both go through GetCaptions. The server entry is created on first
 * read if none was set.
 */
using Planet.Enums;
using Planet.Tools;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Planet.Model.View.GameConfiguration
{
	public class GameConfigurationMode
	{
		private GameConfigurationServer _server;
		private List<LocalizationCaptions> _captions = new List<LocalizationCaptions>();
		private bool _enabled = true;
		/// <summary>
		/// Both ids start at int.MinValue and keep that value when the XML omits the attribute.
		/// </summary>
		private int _roomId = int.MinValue;
		private int _serverId = int.MinValue;

		[XmlIgnore]
		public LocalizationCaptions CurrentCaptions => GetCaptions(LangResources.CurrentLanguage);

		[XmlIgnore]
		public int Index { get; set; }

		[XmlIgnore]
		public bool IsSingleplayer => Type.IsSinglePlayer();

		[XmlIgnore]
		public GameConfigurationServer Server
		{
			// The first read of a null server stores a new empty GameConfigurationServer and
			// returns it, so later reads get the same instance.
			get { return _server ?? (_server = new GameConfigurationServer()); }
			set { _server = value; }
		}

		[XmlAttribute("id")]
		public int Id { get; set; }

		[XmlAttribute("roomId")]
		public int RoomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}

		[XmlAttribute("serverId")]
		public int ServerId
		{
			get { return _serverId; }
			set { _serverId = value; }
		}

		[XmlElement("image")]
		public GameConfigurationImage Image { get; set; }

		[XmlElement("captions")]
		public List<LocalizationCaptions> Captions
		{
			get { return _captions; }
			set { _captions = value; }
		}

		[XmlAttribute("enabled")]
		public bool Enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		[XmlAttribute("thirdPersonCameraDistance")]
		public int ThirdPersonCameraDistance { get; set; }

		[XmlAttribute("type")]
		public GlobalGameType Type { get; set; }

		/// <summary>
		/// Filters captions by language. If there are duplicates, it logs an error and uses the
		/// first. If nothing matches, it logs an error and builds a caption from MainMenu keys,
		/// e.g. type X uses "XDescription" for Bottom and "X" for Top. The fallback is not added to
		/// Captions, so every call without a match rebuilds it and logs again.
		/// </summary>
		public LocalizationCaptions GetCaptions(LanguageCode code)
		{
			var captions = Captions.Where(c => c.LanguageCode == code).ToList();

			if (captions.Count > 1)
			{
				SLogger.LogError(SLogger.LogComponents.GameConfiguration, $"There is more than one caption for {Type} language {code}! Taking first of course.");
			}

			var caption = captions.FirstOrDefault();

			if (caption == null)
			{
				SLogger.LogError(SLogger.LogComponents.GameConfiguration, $"There is no captions for {Type} language {code}! Taking defaults from Google Sheets.");

				caption = new LocalizationCaptions
				{
					Bottom = LangResources.Get(Type + "Description", "MainMenu"),
					Top = LangResources.Get(Type.ToString(), "MainMenu"),
					LanguageCode = code
				};
			}

			return caption;
		}

		public override string ToString()
		{
			// Always uses the English caption. Multiplayer modes also append the server's address
			// and port.
			return $"{Type}:{GetCaptions(LanguageCode.EN).Top}{(IsSingleplayer ? string.Empty : $" : {Server}")} ServerId: {ServerId} RoomId: {RoomId}";
		}
	}
}
