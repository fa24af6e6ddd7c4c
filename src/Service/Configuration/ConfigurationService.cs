/*
 * Loads the game configuration XML from the downloader, falls back to a saved copy or a bundled
 * resource, and keeps local mode images fresh. The constructor subscribes to the downloader's
 * events and starts the configuration download. The configuration handler deserializes the XML and
 * applies fail-safe defaults if no modes survive. It then restores the last played mode and
 * server, raises ConfigurationObtained and starts image checks. Each mode's image is either
 * downloaded straight away or first checked with a HEAD request. A shared counter of pending image
 * downloads decides when ImagesUpdated is raised.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using Planet.Enums;
using Planet.Enums.View.GameConfiguration;
using Planet.Model.Options;
using Planet.Model.View.GameConfiguration;
using Planet.Service.Options;
using Planet.Tools;

using UnityEngine;

namespace Planet.Service.Configuration
{
	public class ConfigurationService : IConfigurationService
	{
		/// <summary>
		/// Path of the last good downloaded XML, PersistentDataPath/DefaultGameConfiguration.xml;
		/// it is written after a successful download and read back when a later download fails to
		/// deserialize.
		/// </summary>
		private readonly FileInfo _defaultConfiguration;

		private readonly IDownloader _downloader;
		private readonly IOptionsService _optionsService;
		
		private GameConfiguration _configuration;
		/// <summary>
		/// Number of image downloads still pending: DownloadImage adds one and every
		/// ImageDownloaded callback takes one away, whether or not it succeeded, so ImagesUpdated
		/// fires when the count returns to zero.
		/// </summary>
		private int _downloadCount;

		public ConfigurationService(
			IDownloader downloader, 
			IOptionsService optionsService)
		{
			_downloader = downloader;
			_optionsService = optionsService;

			// Both handlers are attached before DownloadConfiguration is called, so a completion
			// raised by that call is not missed.
			_downloader.ConfigurationDownloaded += DownloaderOnConfigurationDownloaded;
			_downloader.ImageDownloaded += DownloaderOnImageDownloaded;

			_defaultConfiguration = new FileInfo(System.IO.Path.Combine(_optionsService.Options.PersistentDataPath, String.Format("{0}.xml", "DefaultGameConfiguration")));

			SLogger.Log(SLogger.LogComponents.GameConfiguration, () => string.Format("Downloading configuration:\r\n{0}", Constants.ConfigurationURL));
			_downloader.DownloadConfiguration(Constants.ConfigurationURL);
		}

		public event Action ConfigurationObtained;
		public event Action ImagesUpdated;

		public GameConfiguration Configuration
		{
			get { return _configuration; }
		}

		public GameConfigurationMode LastPlayedMode { get; private set; }
		public GameConfigurationServer Server { get; set; }

		public bool SkipMainMenu
		{
			get
			{
				// Only the first mode is checked, so Modes must hold at least one entry; the
				// configuration handler guarantees this by applying defaults when the list is
				// empty.
				GameConfigurationMode mode = _configuration.Modes[0];
				bool isNotHardcoreCreative = (mode.Type == GlobalGameType.CreativeRenewable || mode.Type == GlobalGameType.CreativeRentable || mode.Type == GlobalGameType.Survival);
				
				// True only when the configuration allows it, the first mode is CreativeRenewable,
				// CreativeRentable or Survival, its server's update is not Critical, and no login
				// has succeeded yet.
				return _configuration.SkipMainMenu && isNotHardcoreCreative && mode.Server.UpdateUrgency != ClientUpdateUrgency.Critical && _optionsService.Options.LoginSucceededCounter == 0;
			}
		}

		public GameConfigurationMode GetModeById(int id)
		{
			// int.MinValue returns null without logging; any other unmatched id logs an error and
			// also returns null. Duplicate ids are logged, and the first match is returned.
			if (id == int.MinValue) return null;

			List<GameConfigurationMode> modes = Configuration.Modes.Where(m => m.Id == id)
				.ToList();
			if (modes.Count > 1)
			{
				SLogger.LogError(SLogger.LogComponents.GameConfiguration, string.Format("Duplicate modes by id: {0}", id));
			}

			GameConfigurationMode mode = modes.FirstOrDefault();
			if (mode == null)
			{
				SLogger.LogError(SLogger.LogComponents.GameConfiguration, string.Format("There is no modes by id: {0}", id));
			}

			return mode;
		}

		public List<GameConfigurationMode> GetModesByServerId(int id)
		{
			return Configuration.Modes.Where(m => m.ServerId == id)
				.ToList();
		}

		public bool HasServer(int id)
		{
			return Configuration.Modes.Any(m => m.ServerId == id);
		}

		/// <summary>
		/// Picks the server for the given mode, stores both, persists the mode id and may seed the
		/// third-person camera options; needs Configuration to be loaded.
		/// </summary>
		public void SetLastPlayedMode(GameConfigurationMode gameConfigurationMode)
		{
			LastPlayedMode = gameConfigurationMode;

			GameConfigurationServer server;
			// A singleplayer mode has no server of its own, so an already chosen Server is kept.
			// Otherwise the search tries a mode whose type matches the last connection's type,
			// then any multiplayer mode, then the configuration's first server.
			if (LastPlayedMode.IsSingleplayer)
			{
				if (Server == null)
				{
					SLogger.Log(SLogger.LogComponents.GameConfiguration, () => "LastPlayedMode is SP. Searching for suitable MP one.");

					GameConfigurationMode mode = _configuration.Modes.FirstOrDefault(m => m.Type == _optionsService.Options.ConnectionGlobalGameType);
					if (mode == null)
					{
						SLogger.Log(SLogger.LogComponents.GameConfiguration, () => "Didn't find with GlobalGameType as last connected. Looking for just MP one.");
						mode = _configuration.Modes.FirstOrDefault(m => !m.IsSingleplayer);

						SLogger.Log(SLogger.LogComponents.GameConfiguration, () => (mode == null) ? "Don't have any MP modes. First server will be used." : string.Format("Found MP mode. {0}-{1} will be used.", mode.CurrentCaptions.Top, mode.Server.FullAddress));
					}

					// First() throws if the configuration lists no servers; this branch is reached
					// only when no multiplayer mode exists.
					server = (mode == null) ? _configuration.Servers.First() : mode.Server;
				}
				else
				{
					server = Server;
				}
			}
			else
			{
				server = LastPlayedMode.Server;
			}

			// A server whose update is Critical is swapped for the first server with
			// CriticalVersion at most 53; if there is none, the critical server is kept.
			if (server != null && server.UpdateUrgency == ClientUpdateUrgency.Critical)
			{
				SLogger.Log(SLogger.LogComponents.GameConfiguration, () => string.Format("Server has CriticalVersion > Constants.ClientVersion.\r\nFinding any server which will allow us to connect"));
				GameConfigurationServer criticalVersionLessThanCurrentServer = _configuration.Servers.FirstOrDefault(s => s.CriticalVersion <= 53);
				if (criticalVersionLessThanCurrentServer == null)
				{
					SLogger.Log(SLogger.LogComponents.GameConfiguration, () => string.Format("Don't have any servers with CriticalVersion <= Constants.ClientVersion."));
				}
				else
				{
					server = criticalVersionLessThanCurrentServer;

					SLogger.Log(SLogger.LogComponents.GameConfiguration, () => string.Format("Found server. {0} will be used.", server.FullAddress));
				}
			}

			// Built from Constants.DefaultServer so that Server is never left null after this
			// method.
			if (server == null)
			{
				SLogger.Log(SLogger.LogComponents.GameConfiguration, () => "Haven't found any server in configuration - default will be used");
				server = new GameConfigurationServer()
				{
					Address = Constants.DefaultServer.First,
					Port = Constants.DefaultServer.Second
				};
			}

			Server = server;

			_optionsService.SetLastPlayedGameConfigurationMode(LastPlayedMode.Id);
			// Camera options are seeded from the mode only while the player has never stored
			// either camera preference. The distance maps 5 to 2, 10 to 3 and anything else to 1;
			// for example, 10 gives 3 with the camera enabled, and 0 gives 1 with the camera
			// disabled.
			if (!PlayerPrefs.HasKey("ThirdPersonCameraDistance")
			    && !PlayerPrefs.HasKey("EnableThirdPersonCamera"))
			{
				((IEditableOptions) _optionsService.Options).SetEnableThirdPersonCamera((LastPlayedMode.ThirdPersonCameraDistance > 0) ? true : false);
				((IEditableOptions) _optionsService.Options).SetThirdPersonCameraDistance(LastPlayedMode.ThirdPersonCameraDistance == 5 ? 2 : (LastPlayedMode.ThirdPersonCameraDistance == 10 ? 3 : 1));
			}
		}

		/// <summary>
		/// Runs once for the first downloaded configuration; the subscription is removed at the
		/// end.
		/// </summary>
		private void DownloaderOnConfigurationDownloaded(string result)
		{
			SLogger.Log(SLogger.LogComponents.GameConfiguration, () => string.Format("Downloaded configuration: {0}", result));

			bool success = TryDeserialize(result, out _configuration);
			// A configuration that parses but has no modes is treated as a failed download, so the
			// fallback path runs.
			if (success && _configuration.Modes.Count == 0)
			{
				success = false;
				SLogger.LogError(SLogger.LogComponents.GameConfiguration, "Downloaded configuration has 0 game modes");
			}

			if (success)
			{
				SLogger.Log(SLogger.LogComponents.GameConfiguration, () => string.Format("Downloaded configuration deserialized!\r\n{0}", _configuration));
				// The downloaded XML is saved as the fallback copy only off the Windows editor and
				// only when the configuration URL does not contain "develop" in any letter case. A
				// failed write is logged and does not stop loading.
				if (UnityEngine.Application.platform != RuntimePlatform.WindowsEditor)
				{
					try
					{
						if (Constants.ConfigurationURL.ToLower().Contains("develop"))
						{
							SLogger.LogError(SLogger.LogComponents.GameConfiguration, string.Format("Configuration URL contains word 'develop': {0}", Constants.ConfigurationURL));
						}
						else
						{
							File.WriteAllText(_defaultConfiguration.FullName, result);
							SLogger.Log(SLogger.LogComponents.GameConfiguration, () => string.Format("Update {0} with downloaded configuration:\r\n{1}", "DefaultGameConfiguration", result));
						}
					}
					catch (Exception e)
					{
						SLogger.LogException(SLogger.LogComponents.GameConfiguration, e);
					}
				}
			}
			else
			{
				SLogger.LogError(SLogger.LogComponents.GameConfiguration, "Failed to deserialize configuration!");

				// The saved copy of an earlier download takes precedence over the resource bundled
				// with the build.
				if (_defaultConfiguration.Exists)
				{
					SLogger.Log(SLogger.LogComponents.GameConfiguration, () => "Reading default XML configuration from persistence.");
					result = File.ReadAllText(_defaultConfiguration.FullName);
				}
				else
				{
					SLogger.Log(SLogger.LogComponents.GameConfiguration, () => "Reading default XML configuration from Assets.");
					result = ((TextAsset)Resources.Load("DefaultGameConfiguration")).text;
				}

				if (TryDeserialize(result, out _configuration))
				{
					SLogger.Log(SLogger.LogComponents.GameConfiguration, () => string.Format("Default XML configuration deserialized successfully!\r\n{0}", _configuration));
				}
			}

			// If the fallback also fails to deserialize, _configuration is null here and a new
			// instance gets the fail-safe defaults.
			if (_configuration == null || _configuration.Modes.Count == 0)
			{
				SLogger.LogError(SLogger.LogComponents.GameConfiguration, "Failed to deserialize or deserialized configuration contains 0 modes! Using fail-safe defaults GameConfiguration.UseDefaults()");
				if (_configuration == null)
					_configuration = new GameConfiguration();
				_configuration.UseDefaults();
			}

			// Post-deserialize processing runs for downloaded, fallback and default configurations
			// alike, and it runs before any mode or image is used.
			_configuration.ProcessPostDeserialize(_optionsService.Options.PersistentDataPath);

			// Build flags are set from the static GameConfiguration.HasType checks; for example,
			// when no Survival type is present the build is marked creative-only.
			Constants.IsCreativeOnlyBuild = !GameConfiguration.HasType(GameConfigurationType.Survival);
			Constants.IsSurvivalOnlyBuild = !GameConfiguration.HasType(GameConfigurationType.Creative);

			// The last played mode must be restored before ConfigurationObtained fires, so that
			// listeners see Server and LastPlayedMode already set.
			SetLastPlayedMode(_optionsService.Options.LastPlayedGameConfigurationMode);

			OnConfigurationObtained();

			// Images are checked only for a real configuration, not for the built-in fail-safe
			// defaults.
			if (!_configuration.DefaultsUsed)
				UpdateModeImages(_configuration);

			_downloader.ConfigurationDownloaded -= DownloaderOnConfigurationDownloaded;
		}

		/// <summary>
		/// Stores the texture on the mode and saves it as a PNG named by the mode id followed by
		/// URLImageName; for example, mode 7 with "a.png" is saved as "7a.png". Any earlier file is
		/// deleted first.
		/// </summary>
		private void DownloaderOnImageDownloaded(WWW www, object meta)
		{
			_downloadCount--;

			if (www != null && string.IsNullOrEmpty(www.error))
			{
				Texture2D texture = www.texture;
				GameConfigurationMode mode = meta as GameConfigurationMode;
				
				if (mode == null)
				{
					SLogger.LogError(SLogger.LogComponents.GameConfiguration, "Metadata in DownloaderOnImageDownloaded wasn't of GameConfigurationMode type");
				}
				else if (texture == null)
				{
					SLogger.LogError(SLogger.LogComponents.GameConfiguration, string.Format("Texture2D is null for {0}", mode.Type));
				}
				else
				{
					mode.Image.Texture = texture;
					try
					{
						if (mode.Image.File != null)
						{
							mode.Image.File.Delete();
						}

						mode.Image.File = new FileInfo(System.IO.Path.Combine(Configuration.ImagesDirectory.FullName, mode.Id + mode.Image.URLImageName));
						File.WriteAllBytes(mode.Image.File.FullName, texture.EncodeToPNG());

						string lastModified;
						if (www.responseHeaders.TryGetValue("LAST-MODIFIED", out lastModified))
						{
							// The file time is set to the server's LAST-MODIFIED value, so that
							// the later HEAD check in WebRequestFinished compares server time with
							// server time.
							File.SetLastWriteTimeUtc(mode.Image.File.FullName, DateTime.Parse(lastModified));
						}
						else
						{
							SLogger.LogError(SLogger.LogComponents.GameConfiguration, "www.responseHeaders didn't contain LAST - MODIFIED");
						}

						SLogger.Log(SLogger.LogComponents.GameConfiguration, () => string.Format("Image was updated for {0}", mode.Type));
					}
					catch (Exception e)
					{
						SLogger.LogException(SLogger.LogComponents.GameConfiguration, e);
					}
				}
			}

			// Counted after every callback, failed ones included, so a single failed download does
			// not stop ImagesUpdated from firing.
			if (_downloadCount == 0)
			{
				SLogger.Log(SLogger.LogComponents.GameConfiguration, () => "Images Updated");

				OnImagesUpdated();
			}
		}

		/// <summary>
		/// Increments the pending count before the request starts, so a callback arriving at once
		/// cannot push the count below zero.
		/// </summary>
		private void DownloadImage(GameConfigurationMode mode)
		{
			_downloadCount++;
			_downloader.DownloadImage(mode.Image.URL, mode);
		}

		private void OnConfigurationObtained()
		{
			var handler = ConfigurationObtained;
			if (handler != null)
			{
				handler();
			}
		}

		private void OnImagesUpdated()
		{
			var handler = ImagesUpdated;
			if (handler != null)
			{
				handler();
			}
		}

		/// <summary>
		/// Falls back to the first mode when the stored id is missing; Modes is non-empty here
		/// because of the defaults step in the configuration handler.
		/// </summary>
		private void SetLastPlayedMode(int id)
		{
			GameConfigurationMode mode = Configuration.Modes.FirstOrDefault(m => m.Id == id);

			if (mode == null)
			{
				mode = Configuration.Modes[0];

				SLogger.LogError(SLogger.LogComponents.GameConfiguration, string.Format("Can't find mode with id: {0} in configuration. This shouldn't happen.\r\nTaking first mode {1}", id, LastPlayedMode));
			}

			SetLastPlayedMode(mode);
		}

		/// <summary>
		/// Returns false and sets the out value to default(T), null for class types, when reading
		/// throws for any reason; the exception is logged.
		/// </summary>
		private static bool TryDeserialize<T>(string result, out T configuration)
		{
			using (TextReader textReader = new StringReader(result))
			{
				try
				{
					XmlSerializer xmlSerializer = new XmlSerializer(typeof (T));
					// With XmlResolver set to null, external DTDs and entities referenced by the
					// XML are not fetched.
					XmlReaderSettings settings = new XmlReaderSettings { XmlResolver = null };
					using (XmlReader xmlReader = XmlReader.Create(textReader, settings))
					{
						configuration = (T) xmlSerializer.Deserialize(xmlReader);
					}

					return true;
				}
				catch (Exception e)
				{
					SLogger.LogException(SLogger.LogComponents.GameConfiguration, e);
					configuration = default(T);

					return false;
				}
			}
		}

		/// <summary>
		/// For each mode with an absolute http or https image URL, either downloads the image at
		/// once or sends a HEAD request to compare dates. Modes with invalid URLs are skipped.
		/// </summary>
		private void UpdateModeImages(GameConfiguration configuration)
		{
			foreach (GameConfigurationMode mode in configuration.Modes)
			{
				try
				{
					Uri uri;
					bool uriIsValid = (Uri.TryCreate(mode.Image.URL, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps));
					
					if (!uriIsValid)
					{
						SLogger.Log(SLogger.LogComponents.GameConfiguration, () => string.Format("Provided mode {0} has incorrect image URI: {1}", mode.Type, mode.Image.URL));
						continue;
					}

					// A download is forced when there is no local file or when the file name, with
					// the mode id removed, differs from URLImageName; for example, Id 7 with
					// "7a.png" leaves "a.png".
					if (mode.Image.File == null || mode.Image.File.Name.Replace(mode.Id.ToString(), string.Empty) != mode.Image.URLImageName)
					{
						SLogger.Log(SLogger.LogComponents.GameConfiguration, () => string.Format("Skipping checking date for {0} and downloading image", mode.Type));
						DownloadImage(mode);
						continue;
					}

					SLogger.Log(SLogger.LogComponents.GameConfiguration, () => string.Format("Begin get response for {0} by URI: {1}", mode.Type, uri));
					HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
					request.Method = "HEAD";

					// The HEAD response is handled on the request's async callback; the
					// HttpWebRequest is passed as the state so that WebRequestFinished can call
					// EndGetResponse.
					request.BeginGetResponse(a => { WebRequestFinished(a, mode); }, request);
				}
				catch (WebException e)
				{
					StringBuilder message = new StringBuilder("Caught an exception while updating ConfigurationMode image: ");
					message.AppendLine(mode.Image.URL);

					if (e.Status == WebExceptionStatus.ProtocolError)
					{
						message.Append("Status Code: ");
						message.AppendLine(((HttpWebResponse)e.Response).StatusCode.ToString());
						message.Append("Status Description: ");
						message.AppendLine(((HttpWebResponse)e.Response).StatusDescription);
					}

					message.Append(e);
					SLogger.LogError(SLogger.LogComponents.GameConfiguration, message.ToString());
					ProblemReportSender.SendReportAProblem("Caught an exception while updating ConfigurationMode images");
				}
			}
		}

		/// <summary>
		/// Completes the HEAD request for one mode. Failures and non-200 responses stop here
		/// without downloading.
		/// </summary>
		private void WebRequestFinished(IAsyncResult result, GameConfigurationMode mode)
		{
			HttpWebResponse webResponse;
			try
			{
				webResponse = ((HttpWebRequest)result.AsyncState).EndGetResponse(result) as HttpWebResponse;
			}
			catch (WebException e)
			{
				SLogger.LogException(SLogger.LogComponents.GameConfiguration, e);
				if (e.Response != null)
					e.Response.Close();
				return;
			}

			if ((int) webResponse.StatusCode != 200) //OK
			{
				SLogger.LogWarning(SLogger.LogComponents.GameConfiguration, () => string.Format("WebRequestFinished webResponse.StatusCode == {0} for {1}", webResponse.StatusCode, mode.Type));
				return;
			}

			// The image is downloaded again only when the remote date is later than the local
			// file's write time; equal or older dates keep the local file.
			int compare = DateTime.Compare(webResponse.LastModified, mode.Image.File.LastWriteTime);
			SLogger.Log(SLogger.LogComponents.GameConfiguration, () => string.Format("{0}: remote image date: {1} {2} local: {3}", mode.Type, webResponse.LastModified, compare == 1 ? ">" : (compare == 0 ? "==" : "<"), mode.Image.File.LastWriteTime));
			
			if (compare == 1)
			{
				DownloadImage(mode);
			}

			webResponse.Close();
		}
	}
}
