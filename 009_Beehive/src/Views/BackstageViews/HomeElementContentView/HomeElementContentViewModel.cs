using Beehive.Common.Contracts;
using Beehive.Core;
using Beehive.Models;
using Galvonia.Base;
using JetBrains.Annotations;

namespace Beehive.Views.BackstageViews.HomeElementContentView
{
    /// <summary>
    /// ViewModel for <see cref="HomeElementContentView"/>
    /// </summary>
    public class HomeElementContentViewModel : ViewModelBase
    {
        /// <summary>
        /// Gets the active tab view model
        /// </summary>
        public IActiveTabViewModel ActiveTabViewModel { get; }

        /// <summary>
        /// Create a new instance of the <see cref="HomeElementContentViewModel"/> class.
        /// </summary>
        public HomeElementContentViewModel()
        {
        }
        
        /// <summary>
        /// Create a new instance of the <see cref="HomeElementContentViewModel"/> class.
        /// </summary>
        /// <param name="i_ActiveTabViewModel">The active view model</param>
        public HomeElementContentViewModel(IActiveTabViewModel i_ActiveTabViewModel)
        {
            // Only this constructor sets ActiveTabViewModel. The parameterless constructor used by
            // the design-time subclass leaves it null, so bindings must tolerate null.
            ActiveTabViewModel = i_ActiveTabViewModel;
        }
        /// <inheritdoc />
        public override void Load()
        {
        }

        /// <inheritdoc />
        public override void UnLoad()
        {
        }
    }
}
