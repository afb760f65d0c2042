using Beehive.Core;
using Beehive.Models;
using Galvonia.Interfaces;
using JetBrains.Annotations;
using Beehive.Services;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Beehive.Views.BackstageViews.LookupDetailsView;

namespace Beehive.Views.BackstageViews.LookupDetailsWindow.Design
{
    /// <summary>
    /// Design time view model for <see cref="LookupDetailsViewModel"/>
    /// </summary>
    public class LookupDesignDetailsViewModel : LookupDetailsViewModel
    {
        /// <summary>
        /// Create a new instance of the LookupDesignDetailsViewModel class.
        /// </summary>
        [UsedImplicitly]
        public LookupDesignDetailsViewModel()
        {
        }
    }
}
