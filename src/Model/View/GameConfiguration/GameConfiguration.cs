/*
 * Holds the game's mode and server lists as read from XML, or as filled by UseDefaults, and
 * prepares them for use. ProcessPostDeserialize sets each server's address prefix and update
 * urgency, renumbers duplicate mode ids and drops unsuitable or disabled modes. It also links each
 * multiplayer mode to its server and loads an image texture per mode. It fills the static flag
 * fields that the static HasMode and HasType read, so those queries depend on that call having
 * run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Planet.Enums;
using Planet.Enums.View.GameConfiguration;
using Planet.Tools;
using UnityEngine;
using Math = System.Math;
using Object = UnityEngine.Object;
using Resources = UnityEngine.Resources;

namespace Planet.Model.View.GameConfiguration {
	[XmlRoot("configuration")]
	public class GameConfiguration {
		/// <summary>
		/// Static, so it is shared by all instances; here it is only ever OR-ed into, and None
		/// means post-processing has not added anything.
		/// </summary>
		private static GameConfigurationType _configurationType;
		/// <summary>
		/// Null until ProcessPostDeserialize runs; HasMode uses that to detect an unprocessed
		/// configuration.
		/// </summary>
		private static GlobalGameType? _globalGameType;
		/// <summary>
		/// Starts true, so a file without a showRemoveAds element still shows the option.
		/// </summary>
		private bool _showRemoveAds = true;

		public GameConfiguration() {
			// Capacity 6 matches the number of modes UseDefaults adds; both lists exist before
			// deserialization or UseDefaults fill them.
			Modes = new List<GameConfigurationMode>(6);
			Servers = new List<GameConfigurationServer>();
		}

		#region Properties

		/// <summary>
		/// Returns true, if default values were used
		/// </summary>
		[XmlIgnore]
		public bool DefaultsUsed {
			get;
			private set;
		}

		/// <summary>
		/// Directory with images for game modes
		/// </summary>
		[XmlIgnore]
		public DirectoryInfo ImagesDirectory {
			get;
			private set;
		}

		/// <summary>
		/// Contains all modes, which can be played in the game
		/// </summary>
		[XmlElement("mode")]
		public List<GameConfigurationMode> Modes {
			get;
			set;
		}

		[XmlElement("showRemoveAds")]
		public bool ShowRemoveAds {
			get {
				return _showRemoveAds;
			}
			set {
				_showRemoveAds = value;
			}
		}

		/// <summary>
		/// Defines, if the main menu should be skipped
		/// </summary>
		[XmlElement("skipMainMenu")]
		public bool SkipMainMenu {
			get;
			set;
		}

		/// <summary>
		/// Contains servers, which can be used in the game
		/// </summary>
		[XmlElement("server")]
		public List<GameConfigurationServer> Servers {
			get;
			set;
		}
		#endregion

		/// <summary>
		/// Check if configuration contains specific game mode
		/// </summary>
		/// <param name="mode">Game mode id</param>
		/// <returns>True, if configuration contains game mode, and False otherwise</returns>
		public static bool HasMode(GlobalGameType mode) {
			// Tests the mode against the combined type of all processed modes, not against any
			// single mode.
			if (_globalGameType.HasValue) {
				return GlobalGameTypeExtensions.HasFlag(_globalGameType.Value, mode);
			}

			SLogger.LogError(SLogger.LogComponents.GameConfiguration, "GameConfiguration wasn't post processed");
			return false;
		}

		public static bool HasType(GameConfigurationType type) {
			// Only logs when unprocessed; the flag test still runs against None.
			if (_configurationType == GameConfigurationType.None) {
				SLogger.LogError(SLogger.LogComponents.GameConfiguration, "GameConfiguration wasn't post processed");
			}
			return GameConfigurationTypeExtensions.HasFlag(_configurationType, type);
		}

		/// <summary>
		/// Process data after deserialization
		/// </summary>
		public void ProcessPostDeserialize(string persistentDataPath) {
			foreach (GameConfigurationServer serverDescription in Servers) {
				// Critical takes precedence over recommended; if neither exceeds the fixed
				// threshold, UpdateUrgency keeps its existing value.
				if (serverDescription.CriticalVersion > 53) {
					serverDescription.UpdateUrgency = ClientUpdateUrgency.Critical;
				} else if (serverDescription.RecommendedVersion > 53) {
					serverDescription.UpdateUrgency = ClientUpdateUrgency.Recommended;
				}

				// Non-IPv4 hosts get the locale prefix and a dot prepended; for example, abc
				// becomes prefix.abc, and an already prefixed name is left alone, so a repeat run
				// does not double the prefix.
				if (!Tools.Tools.ValidateIPv4(serverDescription.Address) &&
				    !serverDescription.Address.StartsWith(string.Format("{0}.", Tools.Tools.LocalePrefix))) {
					serverDescription.Address = string.Format("{0}.{1}", Tools.Tools.LocalePrefix,
						serverDescription.Address);
				}
			}

			List<int> ids = Modes.Select(i => i.Id).ToList();
			List<int> duplicateIds =
				ids.GroupBy(i => i).Where(g => g.Count() > 1).Select(g => g.Key).ToList();
			if (duplicateIds.Count > 0) {
				SLogger.LogError(SLogger.LogComponents.GameConfiguration, "Duplicate GameMode ids");
				ProblemReportSender.SendReportAProblem("Duplicate GameMode ids");
				// Example: ids 1, 2, 2, 3 give maxId 3; the first mode with id 2 keeps it and the
				// second becomes 4, so new ids cannot collide with existing ones.
				int maxId = ids.Max();
				foreach (int duplicateId in duplicateIds) {
					List<GameConfigurationMode> modes = Modes.Where(i => i.Id == duplicateId).ToList();
					for (int i = 0; i < modes.Count; i++) {
						if (i == 0) {
							continue;
						}
						GameConfigurationMode mode = modes[i];
						mode.Id = ++maxId;
					}
				}
			}

			bool powerfulForSingleplayer = DeviceInfo.IsPowerfulForSingleplayer;
			if (!powerfulForSingleplayer) {
				// It means that really slow device and we want to remove SinglePlayer gamemodes if there are non SinglePlayer
				// gamemodes in configuration. If not - just leave all
				bool hasNonSingleplayerModes = Modes.Any(m => !m.IsSingleplayer);
				if (hasNonSingleplayerModes) {
					Modes.RemoveAll(m => m.IsSingleplayer);
				}
			}

			// Drops disabled modes before indexing and server lookup, so they get no Index and add
			// no flags.
			Modes.RemoveAll((m => !m.Enabled));

			// The directory is created if missing so that GetFiles below finds it.
			ImagesDirectory = new DirectoryInfo(Path.Combine(persistentDataPath, "Images/MapType"));

			if (!ImagesDirectory.Exists) {
				ImagesDirectory.Create();
			}

			var imageFiles =
				ImagesDirectory.GetFiles();

			// Without any configured server, one default server from Constants is added.
			if (Servers.Count == 0) {
				Servers.Add(new GameConfigurationServer {
					Address = Constants.DefaultServer.First,
					Port = Constants.DefaultServer.Second
				});
			}

			Array gameConfigurationTypes = Enum.GetValues(typeof (GameConfigurationType));

			// First needs at least one mode left after the removals above; the first type seeds
			// the union, and the loop then ORs in every mode's type.
			_globalGameType = Modes.First().Type;

			for (int x = 0; x < Modes.Count; x++) {
				GameConfigurationMode mode = Modes[x];
				mode.Index = x;

				foreach (GameConfigurationType type in gameConfigurationTypes.Cast<GameConfigurationType>().Where(
					type => mode.Type.ToString().Contains(type.ToString()))) {
					_configurationType |= type;
				}

				_globalGameType |= mode.Type;

				if (mode.IsSingleplayer) {
					// Singleplayer modes reference no server, so any ServerId other than
					// int.MinValue is reset to it with a warning.
					if (mode.ServerId != int.MinValue) {
						SLogger.LogWarning(SLogger.LogComponents.GameConfiguration,
							() => string.Format("Ignoring ServerId {0} for mode {1}", mode.ServerId, mode));
						mode.ServerId = int.MinValue;
					}
				} else {
					GameConfigurationServer serverDescription =
						Servers.FirstOrDefault(s => s.Id == mode.ServerId);
					// A multiplayer mode whose ServerId matches no server is disabled, and the
					// RemoveAll after the loop drops it.
					if (serverDescription == null) {
						SLogger.LogError(SLogger.LogComponents.GameConfiguration,
							"Can't find server with id: " + mode.ServerId);
						mode.Enabled = false;
					} else {
						mode.Server = serverDescription;
					}
				}

				foreach (FileInfo imageFile in imageFiles) {
					// Takes the first file, in directory order, whose name starts with the mode id
					// as text; for example, mode 3 would take 3.png.
					if (!imageFile.Name.StartsWith(mode.Id.ToString())) {
						continue;
					}
					mode.Image.File = imageFile;
					break;
				}

				if (mode.Image.File != null) {
					// LoadImage resizes this 0x0 texture to the decoded image; if reading throws,
					// the error is logged and Texture is not assigned.
					var texture = new Texture2D(0, 0, TextureFormat.ARGB32, false);
					try {
						byte[] rawData = File.ReadAllBytes(mode.Image.File.FullName);
						texture.LoadImage(rawData);
						mode.Image.Texture = texture;
					} catch (Exception e) {
						SLogger.LogException(SLogger.LogComponents.GameConfiguration, e);
					}
				} else {
					// Without a downloaded file, the bundled resource named after the mode type is
					// used.
					mode.Image.Texture =
						Resources.Load<Texture2D>(string.Format("Images/MapType/{0}", mode.Type));
				}
			}

			// Removes modes disabled by the server lookup; their type flags were already merged
			// above.
			Modes.RemoveAll((m => !m.Enabled));

			SLogger.Log(SLogger.LogComponents.GameConfiguration,
				() => string.Format("Configuration post processed!\r\nConfigurationType: {0}\r\n{1}", _configurationType,
					ToString()));
		}

		public override string ToString() {
			// Builds the multi-line dump written by the post-processing log: a summary line, then
			// one block per mode with its server, image and captions.
			var builder = new StringBuilder("PLNT Configuration. Modes count: ");
			builder.Append(Modes.Count);
			builder.Append(" disabled: ");
			builder.Append(Modes.Count(m => !m.Enabled));

			builder.Append("; Skip main menu: ");
			builder.Append(SkipMainMenu);

			builder.Append("; Show RemoveAds: ");
			builder.Append(ShowRemoveAds);

			foreach (GameConfigurationMode mode in Modes) {
				builder.AppendLine();
				builder.Append("Id: ");
				builder.Append(mode.Id);
				builder.Append(";\tType: ");
				builder.Append(mode.Type);
				builder.Append(";\tServerId: ");
				builder.Append(mode.ServerId);
				builder.Append(";\tRoomId: ");
				builder.Append(mode.RoomId);
				if (mode.Server != null) {
					builder.Append(";\tServer: ");
					builder.Append(string.IsNullOrEmpty(mode.Server.Address)
						? "\t\t"
						: mode.Server.FullAddress.ToString());
					builder.Append(";\tRecommended Version: ");
					builder.Append(mode.Server.RecommendedVersion);
					builder.Append(";\tCritical Version: ");
					builder.Append(mode.Server.CriticalVersion);
				}
				builder.Append(";\tThird Person Camera Distance: ");
				builder.Append(mode.ThirdPersonCameraDistance);
				builder.Append(";\tImage URL: ");
				builder.Append(mode.Image.URL);
				builder.Append(";\tBackground Color: ");
				builder.AppendLine(mode.Image.BackgroundColor.ToString());

				builder.Append("Captions:");
				foreach (LocalizationCaptions caption in mode.Captions) {
					builder.AppendLine();
					builder.Append("\tLanguageCode: ");
					builder.AppendLine(caption.LanguageCode.ToString());
					builder.Append("\t\tTop: ");
					builder.AppendLine(caption.Top);
					builder.Append("\t\tBottom: ");
					builder.Append(caption.Bottom);
				}
			}
			return builder.ToString();
		}

		public void UseDefaults() {
			// Refuses to add defaults once any mode is present, so loaded modes are never mixed
			// with built-in ones.
			if (Modes.Count > 0) {
				SLogger.LogWarning(SLogger.LogComponents.GameConfiguration,
					() => "Trying to use defaults on already initialized class");
				return;
			}

			DefaultsUsed = true;
			SkipMainMenu = false;
			ShowRemoveAds = true;

			// Servers is non-null here; the constructor sets up both Modes and Servers.
			Servers.AddRange(new List<GameConfigurationServer> {
				new GameConfigurationServer {
					Id = 0,
					Address = "planet.gamehost.example",
					Port = 443
				},
				new GameConfigurationServer {
					Id = 1,
					Address = "survival.gamehost.example",
					Port = 443
				},
				new GameConfigurationServer {
					Id = 2,
					Address = "islands.gamehost.example",
					Port = 443
				},
				new GameConfigurationServer {
					Id = 3,
					Address = "creative-ug.gamehost.example",
					Port = 443
				},
				new GameConfigurationServer {
					Id = 4,
					Address = "survival-ug.gamehost.example",
					Port = 443
				},
				new GameConfigurationServer {
					Id = 5,
					Address = "rooms.gamehost.example",
					Port = 443
				}
			});

			// Several ids and server ids depend on Constants.IsUndergroundBuild; the two
			// singleplayer modes use negative ids and set no ServerId.
			Modes.AddRange(new List<GameConfigurationMode> {
				new GameConfigurationMode {
					Id = Constants.IsUndergroundBuild ? 5 : 1,
					ServerId = Constants.IsUndergroundBuild ? 5 : 4,
					RoomId = 2,
					Type = GlobalGameType.Survival,
					ThirdPersonCameraDistance = 0,
					Image = new GameConfigurationImage {
						BackgroundColor = new Color32(84, 28, 88, 255),
						URL = GlobalGameType.Survival.ToString()
					}
				},
				new GameConfigurationMode {
					Id = Constants.IsUndergroundBuild ? 6 : 2,
					ServerId = Constants.IsUndergroundBuild ? 4 : 5,
					Type = GlobalGameType.OwnedRooms,
					ThirdPersonCameraDistance = 0,
					Image = new GameConfigurationImage {
						BackgroundColor = new Color32(50, 36, 133, 255),
						URL = GlobalGameType.OwnedRooms.ToString()
					}
				},
				new GameConfigurationMode {
					Id = Constants.IsUndergroundBuild ? 7 : 3,
					ServerId = Constants.IsUndergroundBuild ? 3 : 0,
					RoomId = 1,
					Type = GlobalGameType.CreativeRentable,
					ThirdPersonCameraDistance = 5,
					Image = new GameConfigurationImage {
						BackgroundColor = new Color32(1, 123, 182, 255),
						URL = GlobalGameType.CreativeRentable.ToString()
					}
				},
				new GameConfigurationMode {
					Id = 4,
					ServerId = 2,
					RoomId = 3,
					Type = GlobalGameType.CreativeRenewable,
					ThirdPersonCameraDistance = 5,
					Image = new GameConfigurationImage {
						BackgroundColor = new Color32(143, 104, 1, 255),
						URL = GlobalGameType.CreativeRenewable.ToString()
					}
				},
				new GameConfigurationMode {
					Id = -1,
					Type = GlobalGameType.SingleplayerSurvival,
					ThirdPersonCameraDistance = 0,
					Image = new GameConfigurationImage {
						BackgroundColor = new Color32(30, 148, 170, 255),
						URL = GlobalGameType.SingleplayerSurvival.ToString()
					}
				},
				new GameConfigurationMode {
					Id = -2,
					Type = GlobalGameType.SingleplayerCreative,
					ThirdPersonCameraDistance = 5,
					Image = new GameConfigurationImage {
						BackgroundColor = new Color32(1, 123, 20, 255),
						URL = GlobalGameType.SingleplayerCreative.ToString()
					}
				}
			});
		}
	}

	/// <summary>
	/// Image settings for one mode: BackgroundColor and URL come from XML, while File and Texture
	/// are filled by ProcessPostDeserialize.
	/// </summary>
	public class GameConfigurationImage {
		public GameConfigurationImage() {
		}

		/// <summary>
		/// Background color of filled image
		/// </summary>
		[XmlElement("backgroundColor")]
		public Color32 BackgroundColor {
			get;
			set;
		}

		/// <summary>
		/// Image file, whose name starts with mode id
		/// </summary>
		[XmlIgnore]
		public FileInfo File {
			get;
			set;
		}

		/// <summary>
		/// Read image from File
		/// </summary>
		[XmlIgnore]
		public Texture2D Texture {
			get;
			set;
		}

		/// <summary>
		/// URL of file with image
		/// </summary>
		[XmlAttribute("url")]
		public string URL {
			get;
			set;
		}

		/// <summary>
		/// Name of image file from URL (part after last slash)
		/// </summary>
		[XmlIgnore]
		public string URLImageName {
			get {
				// Split returns at least one element, so the result is the text after the last
				// slash, or the whole URL if it has none; for example, a/b/c.png gives c.png.
				string[] splitted = URL.Split(new[] {'/'});
				string result = string.Empty;
				if (splitted.Length > 0) {
					result = splitted[splitted.Length - 1];
				}

				return result;
			}
		}
	}
}
