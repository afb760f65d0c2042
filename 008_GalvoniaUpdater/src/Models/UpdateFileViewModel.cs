using System.Collections.Generic;
using Galvonia.Updater.Core;
using Galvonia.Updater.Models.XmlSerialize;
using Galvonia.Updater.Utilities;

namespace Galvonia.Updater.Models
{
    /// <summary>
    /// An update offered for an update folder: what its download info says, where its patch goes and where it stands.
    /// </summary>
    public class UpdateFileViewModel : ViewModelBase
    {
        #region Public Properties

        /// <summary>The update folder the update is for.</summary>
        public IUpdateObject UpdateObject { get; private set; }

        /// <summary>The download info of the update.</summary>
        public XmlDownloadInfo DownloadInfo { get; private set; }

        public string DisplayName => DownloadInfo.DisplayName;

        public string Version => DownloadInfo.RemoteVersion;

        public string ReleaseNotes => DownloadInfo.RemoteReleaseNotes;

        public string Size => DownloadInfo.RemoteSizeBytes.ToPrettySize();

        /// <summary>The patch on the server, relative to the server's address.</summary>
        public string RemoteRelativeFilename => $"{UpdateObject.Name}/{DownloadInfo.RemoteFilename}";

        /// <summary>The local file the patch is downloaded to.</summary>
        public string LocalUpdateFullFilename => MPath.PathCombine(UpdateObject.LocalDestinationPath, DownloadInfo.LocalFilename);

        /// <summary>The command that installs the patch; "::target::" stands for the patch.</summary>
        public string LocalRunCommand => DownloadInfo.LocalRunCommand;

        public UpdateFileModel.StatusTypes Status
        {
            get { return Get<UpdateFileModel.StatusTypes>(); }
            set { Set(value); }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Makes this the update of the download info for the update folder.
        /// </summary>
        public void Initialize(IUpdateObject i_UpdateObject, XmlDownloadInfo i_DownloadInfo)
        {
            UpdateObject = i_UpdateObject;
            DownloadInfo = i_DownloadInfo;
        }

        /// <summary>
        /// The properties of the update that its telemetry events carry.
        /// </summary>
        public IDictionary<string, string> ToApplicationInsightsProperties()
        {
            return new Dictionary<string, string>
                   {
                       { "DisplayName", DisplayName },
                       { "Version", Version },
                       { "CurrentVersion", UpdateObject.CurrentVersion.ToString() },
                       { "UpdateFolder", UpdateObject.Name },
                       { "Build", UpdateObject.Settings?.BuildBitString },
                       { "Culture", UpdateObject.Settings?.CultureLanguage }
                   };
        }

        /// <summary>
        /// The measurements of the update that its telemetry events carry.
        /// </summary>
        public IDictionary<string, double> ToApplicationInsightsMeasurements()
        {
            return new Dictionary<string, double> { { "SizeBytes", DownloadInfo.RemoteSizeBytes } };
        }

        #endregion Public Methods
    }
}
