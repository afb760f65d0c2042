/*
 * View model for the backstage start page. The constructor wires the lookup box to the injected
 * lookup command and subscribes to mediator messages that reload the start page elements or the
 * search bar. It also loads the home page configuration, collects the embedded start views, and
 * builds the command that opens a SwiftCheck adapter when one is registered. Load then filters the
 * adapters that can supply start content and arranges them in the configured home page order. The
 * routine and reports commands switch the backstage menu through the mediator and reset the
 * browser's active service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Beehive.Core;
using Beehive.Interfaces;
using Beehive.Models;
using Beehive.Services;
using Beehive.Services.NavigationBar;
using Beehive.Views.BackstageViews.BackstageView.Models;
using Beehive.Views.BackstageViews.BrowserView;
using Beehive.Views.BackstageViews.LookupDetailsView;
using Beehive.Views.BackstageViews.LookupDetailsWindow;
using Beehive.Views.BackstageViews.StartView.Commands;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Interfaces.Enums;
using Galvonia.Services.MessageBox;
using Galvonia.UniversalSettings;
using Galvonia.UniversalSettings.Interfaces;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.View.Embedded;
using Honeycomb.Sdk.v1_1.Adapter.Service.Nodes;
using Honeycomb.Sdk.v1_2.Adapter.Home;
using Honeycomb.Sdk.v1_2.Adapter.Home.Start;
using Honeycomb.Sdk.v1_2.Adapter.Service;
using Honeycomb.Sdk.v1_2.Adapter.View.Embedded;
using Honeycomb.Sdk.v1_3.Adapter.Service;
using Honeycomb.Sdk.v1_3.Adapter.View.Embedded;
using Microsoft.Practices.ObjectBuilder2;
using NLog;
using MediatorMessages = Beehive.Core.MediatorMessages;
using States = Galvonia.Interfaces.Enums.States;

namespace Beehive.Views.BackstageViews.StartView
{
    public class StartViewModel : ViewModelBase
    {
        private readonly IHoneycombContainer _container;
        private readonly INavigationManager _navigationManager;
        private readonly BrowserViewModel _browserViewModel;

        /// <summary>
        ///     Gets or sets the adapters supporting home element start content.
        /// </summary>
        /// <value>The adapters supporting home element start content.</value>
        public List<IAdapter> AdaptersSupportingHomeElementStartContent { get; set; }

        /// <summary>
        /// Filled from the first start page element matched in LoadStartPageElements, as is
        /// FirstHomePageElementHelpTopic.
        /// </summary>
        public string FirstHomePageElementTitle
        {
            get => Get<string>();
            set => Set(value);
        }

        public bool IsSearchBarVisible
        {
            get => Get<bool>();
            set => Set(value);
        }

        public string FirstHomePageElementHelpTopic
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// Filled from the second matched element; the third and later elements get no title or
        /// help topic.
        /// </summary>
        public string SecondHomePageElementTitle
        {
            get => Get<string>();
            set => Set(value);
        }

        public string SecondHomePageElementHelpTopic
        {
            get => Get<string>();
            set => Set(value);
        }

        public INavigationService NavigationService
        {
            get => Get<INavigationService>();
            set => Set(value);
        }

        public ObservableCollection<IHomeElementContent> StartViews
        {
            get => Get<ObservableCollection<IHomeElementContent>>();
            set => Set(value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is details visible.
        /// </summary>
        /// <value><c>true</c> if this instance is details visible; otherwise, <c>false</c>.</value>
        public bool IsDetailsVisible
        {
            get => Get<bool>();
            set => Set(value);
        }

        /// <summary>
        /// Replaced by a new collection on each call to LoadStartPageElements.
        /// </summary>
        public ObservableCollection<IHomeElementStartContent> StartPageElements
        {
            get => Get<ObservableCollection<IHomeElementStartContent>>();

            set => Set(value);
        }

        public HomePageItemsContainer HomePageItemsContainer
        {
            get => Get<HomePageItemsContainer>();

            set => Set(value);
        }

        /// <summary>
        /// Gets or sets the lookup unique identifier.
        /// </summary>
        /// <value>The lookup unique identifier.</value>
        public string LookupId
        {
            get => Get<string>();

            // A newline in the text acts as Enter: when Set returns true, the newline is stripped
            // and a lookup runs. For example, "ABC" + Environment.NewLine becomes "ABC", and the
            // lookup runs with "ABC". The recursive assignment re-enters this setter with text
            // that no longer contains the newline, so the command runs only once. Only the exact
            // Environment.NewLine sequence is matched.
            set
            {
                if (Set(value) && !string.IsNullOrEmpty(LookupId) && LookupId.Contains(Environment.NewLine))
                {
                    // remove the new line and trigger a command to find unique identifier
                    LookupId = LookupId.Replace(Environment.NewLine, "");
                    // The lookup command clears LookupId itself, but it searches with the value
                    // passed here.
                    LookupCommand.Execute(LookupId);
                }
            }
        }

        public RelayCommand<string> LookupCommand { get; set; }

        public RelayCommand ExecuteRoutineCommand { get; set; }

        public RelayCommand AllReportsCommand { get; set; }

        public BackstageMenuCommand SwiftCheckCommand { get; set; }

        /// <summary>
        /// Leaves the container, commands and collections unset; the design-time subclass uses this
        /// constructor.
        /// </summary>
        public StartViewModel()
        {
            // design-time
        }

        public StartViewModel(IHoneycombContainer i_Container, ILookupCommand i_LookupCommand, INavigationManager i_NavigationManager, INavigationService i_NavigationService, BrowserViewModel i_BrowserViewModel)
        {
            _container = i_Container;
            _navigationManager = i_NavigationManager;
            _browserViewModel = i_BrowserViewModel;

            this.NavigationService = i_NavigationService;

            // Passing this lets the lookup command clear LookupId when a lookup starts.
            this.LookupCommand = i_LookupCommand.Wire(this);
            // These registrations keep the page in step when the status-bar or home-page settings
            // change elsewhere.
            DynamicViewModelBase.Mediator.Register<MediatorMessages>(MediatorMessages.HomePageStatusBarChanged, i_O =>
            {
                UpdateSearchBar();
            });

            DynamicViewModelBase.Mediator.Register<MediatorMessages>(MediatorMessages.HomePageConfigurationChanged, i_O =>
            {
                LoadStartPageElements();
            });
            
            // Defaults are initialized before Load on the same container; LoadStartPageElements
            // calls Load again each time it runs.
            this.HomePageItemsContainer = new HomePageItemsContainer(_container);
            this.HomePageItemsContainer.InitDefault();
            this.HomePageItemsContainer.Load();

            this.StartViews = new ObservableCollection<IHomeElementContent>();

            // Embedded views registered for the StartView id are reset to the Normal state. Only
            // those that implement IHomeElementContent are listed in StartViews.
            EnumerableExtensions.ForEach(_container.GetEmbeddedContentViewsOfId(EmbeddedContainerViewIds.StartView), i_Y =>
            {
                if (i_Y.Content is ViewBase viewBase && viewBase.State != States.Normal)
                {
                    viewBase.State = States.Normal;
                }
                if (i_Y is IHomeElementContent homeElementContent)
                {
                    this.StartViews.Add(homeElementContent);
                }
            });

            ExecuteRoutineCommand = new RelayCommand(OnOpen);
            AllReportsCommand = new RelayCommand(OnAllReports);

            AdaptersSupportingHomeElementStartContent = new List<IAdapter>();

            // The SwiftCheck menu command exists only if an adapter with identity
            // "AdapterSwiftCheck" implements IHomeElementLabel; otherwise SwiftCheckCommand stays
            // null.
            IHomeElementLabel homeElementLabel = _container.Adapters.OfType<IHomeElementLabel>().FirstOrDefault(i_X => i_X.Identity == "AdapterSwiftCheck");
            if (homeElementLabel != null)
            {
                // Service is null if the adapter does not implement IServiceCRUDable, and IconData
                // is null if it does not implement IHomeElementImage.
                SwiftCheckCommand = new BackstageMenuCommand()
                {
                    Service = homeElementLabel as IServiceCRUDable,

                    MenuName = homeElementLabel?.HomeElementLabel,

                    IconData = (homeElementLabel as IHomeElementImage)?.HomeElementImage,

                    Command = new RelayCommand(() =>
                    {
                        // The backstage menu is switched first, then navigation and the browser
                        // are pointed at the SwiftCheck service.
                        DynamicViewModelBase.Mediator.NotifyColleagues(MediatorMessages.GotoBackstageMenuItem, "SwiftCheck");

                        NavigationService.Initialize(SwiftCheckCommand.Service);

                        _browserViewModel.ActiveService = SwiftCheckCommand.Service;
                    })
                };
            }
        }

        /// <summary>
        /// Clearing ActiveService before switching to "AllReports" keeps the browser from staying
        /// scoped to one service.
        /// </summary>
        private void OnAllReports()
        {
            _browserViewModel.ActiveService = null;
            DynamicViewModelBase.Mediator.NotifyColleagues(MediatorMessages.GotoBackstageMenuItem, "AllReports");
        }

        private void OnOpen()
        {
            // Does nothing unless a service with identity "FolderExplorer" is registered.
            IServiceCRUDable service = _container.Services.OfType<IServiceCRUDable>().FirstOrDefault(i_Service => i_Service.Identity.Equals("FolderExplorer"));
            if (service == null)
            {
                return;
            }

            // The active service and all navigation selections are cleared before the "Parts" menu
            // opens, and navigation is then initialized with the folder service.
            _browserViewModel.ActiveService = null;
            _navigationManager.ClearAllSelections();
            
            DynamicViewModelBase.Mediator.NotifyColleagues(MediatorMessages.GotoBackstageMenuItem, "Parts");

            NavigationService.Initialize(service);
        }

        /// <summary>
        /// The filtered adapter list must be built before LoadStartPageElements, because element
        /// names are matched against it.
        /// </summary>
        public override void Load()
        {
            // filter items that implement IAdapterService and start content
            this.AdaptersSupportingHomeElementStartContent = _container.Adapters.Where(i_X =>
                i_X is IAdapterService && i_X is IHomeElementStartContent).ToList();

            this.LoadStartPageElements();
            this.UpdateSearchBar();
        }

        private void UpdateSearchBar()
        {
            IsSearchBarVisible = Settings.Get("HomePageSearchBar", false);
        }

        /// <summary>
        /// Reloads the configuration and walks HomePageItems in order, matching each entry to an
        /// adapter by Identity. Entries with no adapter are skipped, and indexPage advances only on
        /// a match. For example, items [A, X, B] where X has no adapter put A at index 0 and B at
        /// index 1, and give them the first and second titles.
        /// </summary>
        private void LoadStartPageElements()
        {
            try
            {
                this.HomePageItemsContainer.Load();
                StartPageElements = new ObservableCollection<IHomeElementStartContent>();

                int indexPage = 0;
                EnumerableExtensions.ForEach(HomePageItemsContainer.HomePageItems, i_HomePageElementName =>
                {
                    IAdapter adapter = AdaptersSupportingHomeElementStartContent.FirstOrDefault(i_X =>
                        i_X is IAdapterService adapterService &&
                        adapterService.Identity.Equals(i_HomePageElementName.Identity));

                    if (adapter != null)
                    {
                        StartPageElements.Insert(indexPage, adapter as IHomeElementStartContent);

                        switch (indexPage)
                        {
                            case 0:
                                this.FirstHomePageElementTitle = AdapterHelpBubbleService.GetHelpTitle(adapter);
                                this.FirstHomePageElementHelpTopic = AdapterHelpBubbleService.GetHelpTopic(adapter);
                                break;
                            case 1:
                                this.SecondHomePageElementTitle = AdapterHelpBubbleService.GetHelpTitle(adapter);
                                this.SecondHomePageElementHelpTopic = AdapterHelpBubbleService.GetHelpTopic(adapter);
                                break;
                        }

                        indexPage++;
                    }
                });

                // Bindings to StartPageElements are notified again once the new collection has
                // been filled.
                RaisePropertyChanged(() => StartPageElements);
            }
            catch (Exception e)
            {
                // Any exception is logged, and StartPageElements keeps whatever elements were
                // added before the failure.
                Logger.Fatal(e);
            }
        }

        /// <summary>
        /// Nothing is released here, and the mediator registrations made in the constructor stay in
        /// place.
        /// </summary>
        public override void UnLoad()
        {
        }
    }
}
