using System.Collections.ObjectModel;
using Beehive.Interfaces;
using Beehive.Services;
using Beehive.Views.BackstageViews.BrowserView.Models;
using Galvonia.Base;
using JetBrains.Annotations;
using Honeycomb.Sdk.v1_0.Adapter.Service;

namespace Beehive.Views.BackstageViews.LookupDetailsView
{
    /// <summary>
    /// ViewModel for <see cref="LookupDetailsView"/>
    /// </summary>
    public class LookupDetailsViewModel : DynamicStatusViewModelBase
    {
        /// <summary>
        /// Gets or sets the selected item
        /// </summary>
        [NotNull]
        public TreeNode SelectedItem
        {
            // Get and Set store the value by property name. Set raises change notification, so the
            // view follows programmatic selection changes.
            get => this.Get<TreeNode>();
            set => this.Set(value);
        }

        /// <summary>
        /// Gets or sets the selected items
        /// </summary>
        [NotNull]
        public ObservableCollection<TreeNode> SelectedItems
        {
            get => this.Get<ObservableCollection<TreeNode>>();
            set => this.Set(value);
        }

        /// <summary>
        /// Create a new instance of the LookupDetailsViewModel class.
        /// </summary>
        public LookupDetailsViewModel()
        {
            // Starts with an empty collection so the NotNull contract holds from construction.
            // LookupDetailsWindowViewModel calls Any() on it without a null check.
            this.SelectedItems = new ObservableCollection<TreeNode>();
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
