/*
 * Filters both collection views of the current navigation service by a case-insensitive substring
 * match on each node's name. Setting SearchString reapplies the filters. When the active
 * collection changes, the handler fetches the manager's current navigation service and clears the
 * search, which applies the filters again on that service.
 */
using System;
using Beehive.Interfaces;
using Beehive.Views.BackstageViews.BrowserView.Models;
using Galvonia.v4_0.Base;

namespace Beehive.Services
{
	public class FilterViewModelService : SimpleModelBase
	{
		private readonly INavigationManager _navigationManager;
		private INavigationService _navigationService;

		public INavigationService NavigationService
		{
			get { return _navigationService; }
			// Moves the ActiveCollectionChanged subscription from the previous service to the new
			// one, so the old service no longer calls back into this object.
			set
			{
				if (_navigationService != null)
				{
					_navigationService.ActiveCollectionChanged -= NavigationServiceOnActiveCollectionChanged;
				}

				_navigationService = value;

				if (_navigationService != null)
				{
					_navigationService.ActiveCollectionChanged += NavigationServiceOnActiveCollectionChanged;
				}
			}
		}

		public string SearchString
		{
			get { return this.Get<string>(); }
			set
			{
				this.Set(value);
				OnUpdateSearch();
			}
		}

		public FilterViewModelService(INavigationManager i_NavigationManager)
		{
			_navigationManager = i_NavigationManager;
			_navigationService = _navigationManager.NavigationService;
			_navigationService.ActiveCollectionChanged += NavigationServiceOnActiveCollectionChanged;
		}

		private void NavigationServiceOnActiveCollectionChanged(object i_Sender, EventArgs i_EventArgs)
		{
			// The field is assigned directly, not through the property, so the event subscription
			// is left where it was; clearing the search then runs OnUpdateSearch against the newly
			// fetched service.
			_navigationService = _navigationManager.NavigationService;
			SearchString = "";
		}

		private void OnUpdateSearch()
		{
			if (_navigationService?.ActiveCollection == null) return;
			// The lambdas read SearchString each time an item is tested; for example, "ab" matches
			// a node named "Cabin", and an empty string lets every item through. Each item is cast
			// to TreeNode.
			_navigationService.SortedCollectionView.Filter = i_Item =>
				string.IsNullOrEmpty(SearchString) ||
				(((TreeNode)i_Item).Name.IndexOf(SearchString, StringComparison.CurrentCultureIgnoreCase) >= 0);
			_navigationService.UnsortedCollectionView.Filter = i_Item =>
				string.IsNullOrEmpty(SearchString) ||
				(((TreeNode)i_Item).Name.IndexOf(SearchString, StringComparison.CurrentCultureIgnoreCase) >= 0);
		}
	}
}
