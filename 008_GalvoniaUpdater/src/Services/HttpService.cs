/*
 * Reads files and sizes from the server named in ICoreSettings. Each call builds the address from
 * Server plus a relative name and adds credentials only when a username is set. WebClient or
 * WebRequest then handles the URI scheme. RemoteFileExist is a size query that turns a
 * WebException into false.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Galvonia.Updater.Models;
using Galvonia.Updater.Services.Interfaces;
using Galvonia.Updater.Utilities;

namespace Galvonia.Updater.Services
{
    /// <summary>
    /// Reads files from the update server: an http(s) address or a folder (file:// or a path).
    /// </summary>
    public class HttpService : IHttpService
    {
        /// <summary>
        /// Returns i_UserData unchanged so a caller can tell which download finished. The progress
        /// handler is attached only when given and ends with the disposed client.
        /// </summary>
        public async Task<object> DownloadFileAsync(ICoreSettings i_CoreSettings, string i_RemoteFullFilename, string i_ILocalFullFilename, object i_UserData, DownloadProgressChangedEventHandler i_Progress = null)
        {
            using (var client = new WebClient { Credentials = GetCredentials(i_CoreSettings) })
            {
                if (i_Progress != null)
                    client.DownloadProgressChanged += i_Progress;

                await client.DownloadFileTaskAsync(GetUri(i_CoreSettings, i_RemoteFullFilename), i_ILocalFullFilename);
            }
            return i_UserData;
        }

        /// <summary>
        /// Only WebException counts as absent; any other exception, such as a malformed Server
        /// address, propagates.
        /// </summary>
        public async Task<bool> RemoteFileExist(ICoreSettings i_Settings, string i_RemoteFilename)
        {
            try
            {
                await GetFileSize(i_Settings, i_RemoteFilename);
                return true;
            }
            catch (WebException)
            {
                return false;
            }
        }

        public async Task<long> GetFileSize(ICoreSettings i_Settings, string i_RemoteFilename)
        {
            var request = WebRequest.Create(GetUri(i_Settings, i_RemoteFilename));
            request.Credentials = GetCredentials(i_Settings);
            // HEAD asks only for headers, so the file body is not transferred; non-HTTP requests
            // keep their default method.
            if (request is HttpWebRequest)
                request.Method = "HEAD";

            // ContentLength is -1 when the response gives no length.
            using (var response = await request.GetResponseAsync())
                return response.ContentLength;
        }

        /// <summary>
        /// True only means some network interface is up, not that the server can be reached.
        /// </summary>
        public bool IsNetworkLikelyAvailable()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        private static Uri GetUri(ICoreSettings i_Settings, string i_RemoteFilename)
        {
            return new Uri($"{i_Settings.Server.TrimEnd('/', '\\')}/{i_RemoteFilename}");
        }

        private static ICredentials GetCredentials(ICoreSettings i_Settings)
        {
            // With a null or empty Username the request goes without credentials, and Password is
            // ignored.
            return i_Settings.Username.IsNullOrEmpty() ? null : new NetworkCredential(i_Settings.Username, i_Settings.Password);
        }
    }
}
