using Beehive.Core;
using Beehive.Models;
using Galvonia.Interfaces;
using JetBrains.Annotations;
using Beehive.Services;
using Honeycomb.Sdk.v1_0.Adapter.Service;

namespace Beehive.Views.BackstageViews.LookupDetailsWindow.Design
{
    /// <summary>
    /// Design time view model for <see cref="LookupDetailsWindowViewModel"/>
    /// </summary>
    public class DesignLookupDetailsWindowViewModel : LookupDetailsWindowViewModel
    {
        /// <summary>
        /// Create a new instance of the DesignLookupDetailsWindowViewModel class.
        /// </summary>
        [UsedImplicitly]
        public DesignLookupDetailsWindowViewModel()
        {
        }
    }
}
