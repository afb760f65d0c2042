/*
 * Backs the backstage menu: it builds one menu command per navigation target found in the
 * container, and fills the option and about view lists that the view binds to. The constructor
 * stores its collaborators, subscribes to the mediator's executing message and builds the commands
 * at once, so a target missing at that moment never gets a command. Each command resets or presets
 * the browser's view style and points the shared navigation service at its target. Adapter
 * commands also mark that target active in the browser. Load fills the view lists only on its
 * first call, and UnLoad closes the lookup window and clears navigation.
 */
#region

using Beehive.Interfaces;
using Beehive.Utilities;
using Beehive.Views.BackstageViews.BackstageView.Models;
using Beehive.Views.BackstageViews.BreadcrumbView;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Interfaces.Enums;
using Galvonia.Threading;
using Galvonia.UniversalSettings;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Messages;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.View;
using Honeycomb.Sdk.v1_2.Adapter.Home;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using UserControl = System.Windows.Controls.UserControl;
using ActionWithParameterAndResult = Honeycomb.Sdk.v1_0.ActionWithParameterAndResult;
using ActionWithResult = Honeycomb.Sdk.v1_0.ActionWithResult;
using States = Galvonia.Interfaces.Enums.States;

#endregion

namespace Beehive.Views.BackstageViews.BackstageView
{
  public class BackstageViewModel : DynamicStatusViewModelBase
  {
    readonly IHoneycombContainer _container;
    readonly INavigationManager _navigationManager;

    readonly BreadcrumbViewModel _breadcrumbViewModel;
    readonly BrowserView.BrowserViewModel _browserViewModel;

    /// <summary>
    /// Created once here, so Load can put them first in their lists and reuse the same instances on
    /// later loads.
    /// </summary>
    readonly GeneralOptionsView.GeneralOptionsView _generalOptionsView;
    readonly AboutView.AboutView _generalAboutView;

    /// <summary>
    /// Every command reads this property when it runs, not when it is built, so replacing it later
    /// redirects all of them.
    /// </summary>
    public INavigationService NavigationService { get; set; }
    /// <summary>
    /// Each command below stays null when BuildButtons does not find its target.
    /// </summary>
    public BackstageMenuCommand HomeCommand { get; set; }
    public BackstageMenuCommand PartsCommand { get; set; }
    public BackstageMenuCommand RecentCommand { get; set; }
    public BackstageMenuCommand FavoritesCommand { get; set; }
    public BackstageMenuCommand PlaylistCommand { get; set; }
    public BackstageMenuCommand DiscoverCommand { get; set; }
    public BackstageMenuCommand SwiftCheckCommand { get; set; }
    public ObservableCollection<IOptionsView> OptionsViews
    {
      get { return Get<ObservableCollection<IOptionsView>>(); }
      set { Set(value); }
    }
    public ObservableCollection<IAboutView> AboutsViews
    {
      get { return Get<ObservableCollection<IAboutView>>(); }
      set { Set(value); }
    }
    /// <summary>
    /// Holds the single SettingsAccess view created by Load, kept apart from the container-supplied
    /// OptionsViews.
    /// </summary>
    public ObservableCollection<IOptionsView> SettingsAccessOptionsViews
    {
      get { return Get<ObservableCollection<IOptionsView>>(); }
      set { Set(value); }
    }
    /// <summary>
    /// True only when the process runs as admin and the configured adapter path exists; see Load.
    /// </summary>
    public bool IsAdapterStoreVisible
    {
      get { return Get<bool>(); }
      set { Set(value); }
    }
    public BackstageMenuItem.CompactEnum IconState
    {
      get { return Get<BackstageMenuItem.CompactEnum>(); }
      set { Set(value); }
    }
    public bool IsExecuting
    {
      get { return Get<bool>(); }
      set { Set(value); }
    }

    public BackstageViewModel(IHoneycombContainer i_Container,
                              INavigationManager i_NavigationManager,
                              INavigationService i_NavigationService,
                              BreadcrumbViewModel i_BreadcrumbViewModel,
                              BrowserView.BrowserViewModel i_BrowserViewModel)
    {
      NavigationService = i_NavigationService;
      _container = i_Container;
      _navigationManager = i_NavigationManager;

      _browserViewModel = i_BrowserViewModel;
      _breadcrumbViewModel = i_BreadcrumbViewModel;

      _generalOptionsView = new GeneralOptionsView.GeneralOptionsView();
      _generalAboutView = new AboutView.AboutView();

      // The payload must be a boxed bool; any other type makes the cast throw inside the handler.
      Mediator.Register<MessageService>(MessageService.Executing, i_Status => IsExecuting = (bool)i_Status);
      BuildButtons();
    }
    /// <summary>
    /// Looks each target up once; a target absent at this point gets no command, and its property
    /// stays null.
    /// </summary>
    void BuildButtons()
    {
      // Home only drops the current selections and leaves the browser and the navigation service
      // as they are.
      HomeCommand = new BackstageMenuCommand { Command = new RelayCommand(() => { _navigationManager.ClearAllSelections(); }) };

      // The folder explorer comes from the container's services, while the targets below come from
      // its adapters.
      var folderExplorer = _container.Services.OfType<IServiceCRUDable>().FirstOrDefault(i_Service => i_Service.Identity.Equals("FolderExplorer"));
      // Resets the browser style, active service, selections and breadcrumbs before initializing
      // navigation, so the explorer opens without the previous target's state; ActiveService stays
      // null here, unlike in the adapter commands.
      if (folderExplorer != null)
        PartsCommand = new BackstageMenuCommand
        {
          Command = new RelayCommand(() =>
          {
            _browserViewModel.RestoreViewStyle();
            _browserViewModel.ActiveService = null;
            _navigationManager.ClearAllSelections();
            _breadcrumbViewModel.Crumbs.Clear();
            NavigationService.Initialize(folderExplorer);
          })
        };

      // OfType is deferred, so each FirstOrDefault below enumerates the adapters again and matches
      // an exact identity string.
      var homeElements = _container.Adapters.OfType<IHomeElementLabel>();

      // RECENT COMMAND
      var recent = homeElements.FirstOrDefault(i_X => i_X.Identity == "AdapterServiceRecent");
      if (recent != null)
      {
        // Service is null when the adapter does not implement IServiceCRUDable, and that null is
        // then handed to the navigation service and the browser; IconData is null when it does not
        // implement IHomeElementImage.
        RecentCommand = new BackstageMenuCommand
        {
          Service = recent as IServiceCRUDable,
          MenuName = recent?.HomeElementLabel,
          IconData = (recent as IHomeElementImage)?.HomeElementImage,
          Command = new RelayCommand(() =>
          {
            _browserViewModel.RestoreViewStyle();
            // The lambda reads RecentCommand.Service when clicked, so reassigning that property
            // changes where the command navigates.
            NavigationService.Initialize(RecentCommand.Service);
            _browserViewModel.ActiveService = RecentCommand.Service;
          })
        };
      }

      // FAVORITES COMMAND
      var favorites = homeElements.FirstOrDefault(i_X => i_X.Identity == "AdapterServiceFavorites");
      if (favorites != null)
      {

        FavoritesCommand = new BackstageMenuCommand
        {
          Service = favorites as IServiceCRUDable,
          MenuName = favorites?.HomeElementLabel,
          IconData = (favorites as IHomeElementImage)?.HomeElementImage,
          Command = new RelayCommand(() =>
          {
            _browserViewModel.RestoreViewStyle();
            NavigationService.Initialize(FavoritesCommand.Service);
            _browserViewModel.ActiveService = FavoritesCommand.Service;
          })
        };
      }

      // PLAYLIST COMMAND
      var playlist = homeElements.FirstOrDefault(i_X => i_X.Identity == "Playlist");
      if (playlist != null)
      {
        PlaylistCommand = new BackstageMenuCommand
        {
          Service = playlist as IServiceCRUDable,
          MenuName = playlist?.HomeElementLabel,
          IconData = (playlist as IHomeElementImage)?.HomeElementImage,
          Command = new RelayCommand(() =>
          {
            _browserViewModel.RestoreViewStyle();
            NavigationService.Initialize(PlaylistCommand.Service);
            _browserViewModel.ActiveService = PlaylistCommand.Service;
          })
        };
      }

      // DISCOVER COMMAND
      var discover = homeElements.FirstOrDefault(i_X => i_X.Identity == "AdapterServiceDiscover");
      if (discover != null)
        DiscoverCommand = new BackstageMenuCommand
        {
          Service = discover as IServiceCRUDable,
          MenuName = discover?.HomeElementLabel,
          IconData = (discover as IHomeElementImage)?.HomeElementImage,
          Command = new RelayCommand(() =>
          {
            // Discover alone forces the card style instead of calling RestoreViewStyle like the
            // other targets.
            _browserViewModel.PresetViewStyle(BrowserView.BrowserViewStyle.Card);
            NavigationService.Initialize(DiscoverCommand.Service);
            _browserViewModel.ActiveService = DiscoverCommand.Service;
          })
        };


      var swiftCheck = homeElements.FirstOrDefault(i_X => i_X.Identity == "AdapterSwiftCheck");
      if (swiftCheck != null)
        SwiftCheckCommand = new BackstageMenuCommand
        {
          Service = swiftCheck as IServiceCRUDable,
          MenuName = swiftCheck?.HomeElementLabel,
          IconData = (swiftCheck as IHomeElementImage)?.HomeElementImage,
          Command = new RelayCommand(() =>
         {
           _browserViewModel.RestoreViewStyle();
           NavigationService.Initialize(SwiftCheckCommand.Service);
           _browserViewModel.ActiveService = SwiftCheckCommand.Service;
         })
        };
    }
    /// <summary>
    /// Leaves every field, the navigation service and all commands unset, and registers no mediator
    /// handler.
    /// </summary>
    public BackstageViewModel()
    {
    }
    /// <summary>
    /// IconState and store visibility are recomputed on every call, but each view list is built
    /// only while it is still null.
    /// </summary>
    public override void Load()
    {
      IconState = BackstageMenuItem.CompactEnum.Icon;

      // Directory.Exists returns false for a null, empty or missing path, so an unset
      // adapterActivePath setting also hides the store.
      IsAdapterStoreVisible = Utilities.Utilities.IsRunAsAdmin();
      if (IsAdapterStoreVisible)
      {
        var path = Settings.Get<string>("adapterActivePath");
        IsAdapterStoreVisible = System.IO.Directory.Exists(path);
      }

      if (OptionsViews == null)
      {
        // The general options view comes first, followed by the container's IOptionsView instances
        // in ForEach order; they are gathered once, so instances registered after the first Load
        // are not added.
        OptionsViews = new ObservableCollection<IOptionsView> { _generalOptionsView };
        _generalOptionsView.State = States.Default;

        _container.ForEach<IOptionsView>(i_Y => OptionsViews.Add(i_Y));
      }
      if (SettingsAccessOptionsViews == null)
      {
        SettingsAccessOptionsViews = new ObservableCollection<IOptionsView>();
        SettingsAccessOptionsViews.Add(new SettingsAccess.SettingsAccess { State = States.Default});
      }
      if (AboutsViews == null)
      {
        // Same pattern as the options list, with the general about view first.
        AboutsViews = new ObservableCollection<IAboutView> { _generalAboutView };
        _generalAboutView.State = States.Default;

        _container.ForEach<IAboutView>(i_Y => AboutsViews.Add(i_Y));
      }
    }
    public IServiceCRUDable RecentElement { get; set; }
    public override void UnLoad()
    {
      // Counterpart to Load; it drops the navigation state that the commands set up.
      LookupDetailsWindow.LookupDetailsWindow.CloseSingle();
      NavigationService.Clear();
    }
  }
}
