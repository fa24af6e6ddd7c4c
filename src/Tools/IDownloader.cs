/*
 * Starts configuration and image downloads by URI and reports results through events. Image
 * results carry the WWW and the caller's metadata object.
 */
using System;
using UnityEngine;

namespace Planet.Tools
{
    public interface IDownloader
    {
        event Action<string> ConfigurationDownloaded;

        event Action<WWW, object> ImageDownloaded;

        void DownloadConfiguration(string uri);

        void DownloadImage(String uri, object meta);
    }
}
