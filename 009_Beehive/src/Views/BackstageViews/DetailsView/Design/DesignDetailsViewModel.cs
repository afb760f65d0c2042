/*
 * Supplies design-time data for the details view: a view model whose navigation service carries a
 * fixed selection message, plus stub node classes for the file and branch interfaces. Each stub
 * has a settable Name, and its getter-only properties have no initializer, so they stay null. Each
 * file stub's AddFile ignores its arguments.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Beehive.Properties;
using Beehive.Services;
using Beehive.Views.BackstageViews.BrowserView.Models;
using Honeycomb.Sdk.v1_0.Adapter.Application.Progress;
using Honeycomb.Sdk.v1_0.Adapter.Security;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;

namespace Beehive.Views.BackstageViews.DetailsView.Design
{
    public class DesignDetailsViewModel : DetailsViewModel
    {
        public DesignDetailsViewModel()
        {
            // All three constructor arguments are null, and only SelectedDetails is filled, with a
            // fixed message.
            this.NavigationService = new NavigationService(null, null, null)
            {
                SelectedDetails = new BrowserView.Models.Detail()
                {
                    Message = "3 items selected"
                }
            };
        }
        #region Fake classes

        /// <summary>
        /// Product document stub: Name can be set, while UID, FileNames and FilePath stay null.
        /// </summary>
        private class ProductDocument : IFileProductDocument
        {
            #region Properties

            public string Name { get; set; }

            public string UID { get; }

            #endregion

            public void AddFile(string i_FilePath, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null)
            {
            }

            public IList<string> FileNames { get; }

            public string FilePath { get; }
        }

        /// <summary>
        /// Routine stub, which unlike the other file stubs also has a settable RevisionUid.
        /// </summary>
        private class Routine : IFileMeasurementRoutine
        {
            #region Properties

            public string Name { get; set; }

            public string UID { get; }

            #endregion

            public void AddFile(string i_FilePath, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null)
            {
            }

            public IList<string> FileNames { get; }

            public string FilePath { get; }
            public string RevisionUid { get; set; }
        }

        /// <summary>
        /// Inspection plan stub, with the same members as the product document stub.
        /// </summary>
        private class Inspection : IFileInspectionPlan
        {
            #region Properties

            public string Name { get; set; }

            public string UID { get; }

            #endregion

            public void AddFile(string i_FilePath, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null)
            {
            }

            public IList<string> FileNames { get; }

            public string FilePath { get; }
        }

        /// <summary>
        /// CAD file stub, with the same members as the product document stub.
        /// </summary>
        private class CAD : IFileCAD
        {
            #region Properties

            public string Name { get; set; }

            public string UID { get; }

            #endregion

            public void AddFile(string i_FilePath, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null)
            {
            }

            public IList<string> FileNames { get; }

            public string FilePath { get; }
        }

        /// <summary>
        /// Stub for the other-file interface, with the same members as the product document stub.
        /// </summary>
        private class Other : IFileOther
        {
            #region Properties

            public string Name { get; set; }

            public string UID { get; }

            #endregion

            public void AddFile(string i_FilePath, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null)
            {
            }

            public IList<string> FileNames { get; }

            public string FilePath { get; }
        }

        /// <summary>
        /// Branch stub, with only Name and UID and no file members.
        /// </summary>
        private class Branch : IBranch
        {
            #region Properties

            public string Name { get; set; }

            public string UID { get; }

            #endregion
        }

        #endregion
    }
}
