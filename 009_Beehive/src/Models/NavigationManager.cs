/*
 * Keeps a list of navigation services and one current service. Only the current service's
 * SelectedDetailsChanged event is subscribed, and its changes are forwarded to a details view
 * model picked by the service's Identity. Adding a service selects it. Selecting an unlisted
 * service adds it first.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Beehive.Interfaces;
using Beehive.Services;
using Beehive.Views.BackstageViews.BrowserView.Models;
using Beehive.Views.BackstageViews.DetailsView;
using Microsoft.Practices.ObjectBuilder2;
using Unity;

namespace Beehive.Models
{
    public class NavigationManager : INavigationManager
    {

        /// <summary>
        /// Created lazily by the property getter, so callers never see a null list.
        /// </summary>
        private ObservableCollection<INavigationService> _navigationServices;
        private ObservableCollection<INavigationService> NavigationServices
        {
            get { return _navigationServices ?? (_navigationServices = new ObservableCollection<INavigationService>()); }
            set { _navigationServices = value; }
        }

        public void AddNavigationService(INavigationService i_NavigationService)
        {
            // A service that is already listed is ignored and is not reselected here.
            if (NavigationServices.Contains(i_NavigationService))
                return;

            NavigationServices.Add(i_NavigationService);
            
            SelectNavigationService(i_NavigationService);
        }

        private void OnSelectedDetailsChanged(object i_Sender, Detail i_OldTreeNode, Detail i_NewTreeNode)
        {
            var navigationService = i_Sender as INavigationService;

            if (navigationService != null)
            {
                // Identities other than "Home" and "Browser" are dropped. If the container returns
                // no view model, the null-conditional call skips it.
                switch (navigationService.Identity)
                {
                    case "Home":
                        Galvonia.IoC.Current.Container.GetInstance<DetailsViewModelHome>()?.OnSelectedDetailsChanged(i_Sender, i_OldTreeNode, i_NewTreeNode);
                     break;
                    
                    case "Browser":
                        Galvonia.IoC.Current.Container.GetInstance<DetailsViewModel>()?.OnSelectedDetailsChanged(i_Sender, i_OldTreeNode, i_NewTreeNode);
                        break;
                }
            }
        }

        public INavigationService SelectNavigationService(INavigationService i_NavigationService)
        {
            if (NavigationServices.Contains(i_NavigationService))
            {
                // Unsubscribing from the old service first means only the current service's
                // changes are forwarded.
                if (NavigationService != null)
                    NavigationService.SelectedDetailsChanged -= OnSelectedDetailsChanged;

                NavigationService = i_NavigationService;

                if (NavigationService != null)
                    NavigationService.SelectedDetailsChanged += OnSelectedDetailsChanged;
            }
            else
            {
                // AddNavigationService lists the service and calls back into this method. The
                // service is now found in the list, so it becomes current.
                AddNavigationService(i_NavigationService);
            }

            return i_NavigationService;
        }

        public INavigationService SelectNavigationService(string i_Identity)
        {
            // The first match in insertion order wins. With no match, this returns null and leaves
            // the selection unchanged.
            var serviceTobeSelected = NavigationServices.FirstOrDefault(i_Service => i_Service.Identity.Equals(i_Identity));
            return serviceTobeSelected == null ? null : SelectNavigationService(serviceTobeSelected);
        }

        public INavigationService NavigationService { get; set; }

        public void ClearAllSelections()
        {
            // Clears the selection inside every listed service, not just the current one.
            NavigationServices.ForEach(i_NavService => i_NavService.ClearSelected());
        }
    }
}
