/*
 * View model for the main window: it holds the injected Honeycomb container, settings, help and
 * dialog services, the tab collection, login state and the chosen language. The constructor wires
 * help errors, commands and mediator messages while IsInStartup is true, which stops the language
 * setter from prompting. Load then builds the tabs with a hidden backstage tab at index 0 and
 * reacts to LoggedIn messages. MainView calls CanTerminateApplicationAdapter and then
 * TerminateApplicationAdapters while closing, and the mediator's GoToTab and PreventLogout
 * messages drive tab selection and command availability.
 */
namespace Beehive.Views.MainView
{
  using Galvonia;
  using Galvonia.Services.MessageBox;
  using Core;
  using Garrolor.Help.View.Errors;
  using Garrolor.Help.View.Interfaces;
  using Honeycomb.Sdk.v1_0;
  using Honeycomb.Sdk.v1_0.Adapter.Application;
  using Honeycomb.Sdk.v1_0.Adapter.Security;
  using Interfaces;
  using Microsoft.Practices.ObjectBuilder2;
  using Modules;
  using Services;
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Linq;
  using System.Text;
  using System.Threading.Tasks;
  using System.Windows;
  using NLog;
  using Views.BackstageViews.BackstageView;
  using Galvonia.Base;
  using Galvonia.Commands;
  using Galvonia.Services.Models;
  using Galvonia.Services.Services;
  using Galvonia.UniversalSettings;
  using Honeycomb.Core.UI;
  using Beehive.Properties;
  using Beehive.Services;
  using Honeycomb.Sdk.v1_0.Adapter.Messages;
  using Galvonia.Threading.Mediator;
  using Types = Galvonia.Services.MessageBox.Types;
  using WindowService = Beehive.Services.WindowService;

  public class MainViewModel : ViewModelBase
  {
    #region | Fields |

    internal readonly IHoneycombContainer Container;
    internal readonly ICoreSettings CoreSettings;

    internal readonly IHelpView HelpView;
    internal readonly IHelpErrorHandler HelpErrorHandler;

    internal readonly MessageBoxService MessageBoxService;
    private readonly IUpdateService _updateService;

    internal HelpTopicAliases HelpTopicAliases;

    /// <summary>
    /// True only while the constructor runs, so assigning SelectedLanguage there stores the value
    /// without asking the user or restarting.
    /// </summary>
    internal bool IsInStartup;
    #endregion

    #region | Properties |

    private const string BackstageId = "BACKSTAGE";
    private const string GarrolorDocsInspectUrl = "docs.example/inspect";

    public string InspectHelpFileName
    {
      get => Get<string>();
      set => Set(value);
    }

    public List<Language> AvailableLanguages
    {
      get => Get<List<Language>>();
      set => Set(value);
    }

    public enum BackstageMenuStates
    {
      Auto,
      IconOnly,
      TextOnly,
      TextAndIcon
    }

    /// <summary>
    /// Holds a BackstageMenuStates value as an int. Set returns false when the value is unchanged,
    /// so only a real change is written, and it is saved under the enum's name.
    /// </summary>
    public int BackstageMenuState
    {
      get => Get<int>();
      set
      {
        if (!Set(value))
          return;

        if (IsInDesignMode)
          return;

        Settings.Set("BackstageMenuState", (BackstageMenuStates)value);
        Settings.Save();
      }
    }

    /// <summary>
    /// The old language is captured before Set so that answering No can put it back. The prompt
    /// goes through BeginInvoke, so the setter returns first. Answering Yes saves the language code
    /// and restarts the app with the same elevation.
    /// </summary>
    public Language SelectedLanguage
    {
      get => Get<Language>();
      set
      {
        if (IsInDesignMode)
          return;

        if (SelectedLanguage == value)
          return;

        var previousLanguage = SelectedLanguage;

        Set(value);

        if (IsInStartup)
          return;

        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
        {
          if (new MessageBoxService().ShowYesNo(Resources.MainViewModel_SelectedLanguage_Do_you_want_to_switch_languages, this.SelectedLanguage.CultureInfo.DisplayName, Types.DialogIcons.Question) == Types.DialogResults.Yes)
          {
            var wasRunAsAdmin = Utilities.Utilities.IsRunAsAdmin();
            Settings.Set("Language", SelectedLanguage.Code);
            Settings.Save();
            WindowService.RestartApplication(wasRunAsAdmin);
          }
          else
            Set(previousLanguage);
        }));
      }
    }

    public bool PreventLogout
    {
      get => Get<bool>();
      set => Set(value);
    }

    public bool IsLoggedOut
    {
      get => Get<bool>();
      set => Set(value);
    }

    public ISecurityToken User
    {
      get => Get<ISecurityToken>();
      set => Set(value);
    }

    /// <summary>
    /// True as soon as the container holds any security adapter.
    /// </summary>
    public bool IsLoginRequired => Container.Securities.Any();

    public IMainWindowBusyService BusyService { get; set; }

    public IMainWindowPleaseWaitService PleaseWaitService { get; set; }

    public bool IsInBackStage
    {
      get => Get<bool>();
      set => Set(value);
    }

    public bool IsUpdateAvailable
    {
      get => Get<bool>();
      set => Set(value);
    }

    public ObservableCollection<TabView> TabViews
    {
      get => Get<ObservableCollection<TabView>>();
      set => Set(value);
    }

    /// <summary>
    /// Load puts the backstage tab first, so index 0 means the backstage is shown; IsInBackStage is
    /// updated before the index itself.
    /// </summary>
    public int SelectedTabIndex
    {
      get => Get<int>();
      set
      {
        IsInBackStage = value == 0;
        Set(value);
      }
    }

    public bool HelpMode
    {
      get => Get<bool>();
      set => Set(value);
    }

    public bool CanExecuteHelp
    {
      get => Get<bool>();
      set => Set(value);
    }

    #endregion

    #region | Commands |

    public RelayCommand LogoutCommand { get; set; }
    public RelayCommand UserEchoCommand { get; set; }
    public RelayCommand ShowHelpCommand { get; set; }
    public RelayCommand ShowAboutCommand { get; set; }
    public RelayCommand UpdateCommand { get; set; }
    public RelayCommand<object> GoToTabCommand { get; set; }

    #endregion

    #region | Construction and Destruction |

    public MainViewModel(IHoneycombContainer i_Container, ICoreSettings i_CoreSettings,
      IHelpView i_HelpView, IHelpErrorHandler i_HelpErrorHandler, MessageBoxService i_MessageBoxService, IUpdateService i_UpdateService, IMainWindowBusyService i_BusyService, IMainWindowPleaseWaitService i_WaitService)
    {
      // Cleared again at the end of the constructor, once the initial language has been assigned
      // without a prompt.
      IsInStartup = true;

      Container = i_Container;
      CoreSettings = i_CoreSettings;
      HelpView = i_HelpView;
      HelpErrorHandler = i_HelpErrorHandler;
      MessageBoxService = i_MessageBoxService;
      _updateService = i_UpdateService;

      BusyService = i_BusyService;
      PleaseWaitService = i_WaitService;

      AvailableLanguages = LanguageService.AvailableLanguages;
      // A stored code that is missing falls back to "en" before GetValidLanguage checks it.
      SelectedLanguage = LanguageService.GetValidLanguage(Settings.Get("Language", "en"));
      HelpView.MakeHelpProvider("Default", new InspectHelpProviderInfo());
      // HelpMode follows the help view's visibility.
      HelpView.OnVisibilityChanged += (bool i_Visible) => HelpMode = i_Visible;
      HelpTopicAliases = new HelpTopicAliases(HelpView);
      HelpErrorHandler.OnHelpError += OnHelpError;

      CanExecuteHelp = true;
      IsLoggedOut = true;

      TabViews = new ObservableCollection<TabView>();

      // After logout the password is cleared through the mediator. The command cannot execute
      // while PreventLogout is true.
      LogoutCommand = new RelayCommand(
        async () =>
        {
          await LoginService.Logout(this);
          Mediator.TriggerColleagues<string>("SetPassword", string.Empty);
        },
        () => !PreventLogout);

      ShowHelpCommand = new RelayCommand(OnShowHelpCommand);
      UserEchoCommand = new RelayCommand(OnUserEchoCommand);
      ShowAboutCommand = new RelayCommand(OnShowAboutCommand);
      UpdateCommand = new RelayCommand(() => _updateService.OpenUpdateWindow(_updateService.GetSerializableSettings()));
      GoToTabCommand = new RelayCommand<object>(OnGoToTab);
      Mediator.Register<Honeycomb.Shared.MediatorMessages>(Honeycomb.Shared.MediatorMessages.GoToTab, OnGoToTab);
      // RaiseCanExecuteChanged makes bound controls query the logout command again. Help is
      // disabled and enabled together with the logout block.
      Mediator.Register<MessageService>(MessageService.PreventLogout, i_Status =>
      {
        PreventLogout = (bool) i_Status;
        LogoutCommand.RaiseCanExecuteChanged();

        CanExecuteHelp = !(bool)i_Status;
      });

      IsInStartup = false;

    }

    public MainViewModel()
    {
    }

    /// <summary>
    /// Removes this instance's mediator registrations when it is collected.
    /// </summary>
    ~MainViewModel()
    {
      MediatorService.UnRegister();
    }

    /// <summary>
    /// Builds the error text from the error type. The sender, when it is a non-empty string, is
    /// added as the help provider name. A missing file lists the file name; a null file name only
    /// gives advice. Other file error types show nothing.
    /// </summary>
    private void OnHelpError(object i_Sender, IHelpError i_HelpError)
    {
      var errorMessage = new StringBuilder();
      if (i_HelpError is IHelpFileError fileError)
      {
        if (fileError.ErrorType == Garrolor.Help.View.Enums.FileErrorTypes.FileNotFound)
        {
          errorMessage.AppendLine(string.Empty);
          errorMessage.AppendLine(fileError.HelpFileName);

          if (i_Sender is string helpProvider && !string.IsNullOrEmpty(helpProvider))
            errorMessage.AppendLine(string.Concat(Resources.MainViewModel_OnHelpError_HelpProvider_Label, " ", helpProvider));

          errorMessage.AppendLine(string.Empty);
          errorMessage.AppendLine(Resources.MainViewModel_OnHelpError_CheckTheFileExists);
          errorMessage.AppendLine(Resources.MainViewModel_OnHelpError_FinallyPassInfoAlong);

          MessageBoxService.ShowError(errorMessage.ToString(), Resources.MainViewModel_OnHelpError_HelpFileMissing);
        }
        else if (fileError.ErrorType == Garrolor.Help.View.Enums.FileErrorTypes.NullFileName)
        {
          if (i_Sender is string helpProvider && !string.IsNullOrEmpty(helpProvider))
            errorMessage.AppendLine(string.Concat(Resources.MainViewModel_OnHelpError_HelpProvider_Label, " ", helpProvider));

          errorMessage.AppendLine(string.Empty);
          errorMessage.AppendLine(Resources.MainViewModel_OnHelpError_CheckTheFileExists);
          errorMessage.AppendLine(Resources.MainViewModel_OnHelpError_FinallyPassInfoAlong);

          MessageBoxService.ShowError(errorMessage.ToString(), Resources.MainViewModel_OnHelpError_NoHelpFileSpecified);
        }
      }
      else if (i_HelpError is IHelpPlaceHolderError placeHolderError)
      {
        errorMessage.AppendLine(placeHolderError.PlaceHolderFileName);

        if (i_Sender is string helpProvider && !string.IsNullOrEmpty(helpProvider))
          errorMessage.AppendLine(string.Concat(Resources.MainViewModel_OnHelpError_HelpProvider_Label, " ", helpProvider));

        errorMessage.AppendLine(string.Empty);
        errorMessage.AppendLine(Resources.MainViewModel_OnHelpError_CheckTheFileIsValid);
        errorMessage.AppendLine(Resources.MainViewModel_OnHelpError_FinallyPassInfoAlong);

        MessageBoxService.ShowError(errorMessage.ToString(), Resources.MainViewModel_OnHelpError_InvalidHelpFile);
      }
      else if (i_HelpError is IHelpTopicError topicError)
      { 
        errorMessage.AppendLine(Resources.MainViewModel_OnHelpError_TheTopicIsNotInHelpFile);
        errorMessage.AppendLine(string.Empty);
        errorMessage.AppendLine(topicError.HelpFileName);
        errorMessage.AppendLine(string.Concat(Resources.MainViewModel_OnHelpError_Topic, " ", topicError.Topic));

        if (i_Sender is string helpProvider && !string.IsNullOrEmpty(helpProvider))
          errorMessage.AppendLine(string.Concat(Resources.MainViewModel_OnHelpError_HelpProvider_Label, " ", helpProvider));

        errorMessage.AppendLine(string.Empty);
        errorMessage.AppendLine(Resources.MainViewModel_OnHelpError_FinallyPassInfoAlong);

        MessageBoxService.ShowError(errorMessage.ToString(), Resources.MainViewModel_OnHelpError_InvalidHelpTopic);
      }
    }

    /// <summary>
    /// Does nothing while logged out. Otherwise it switches to the backstage tab by ID and then
    /// asks the backstage menu to open its About item.
    /// </summary>
    private void OnShowAboutCommand()
    {
      if (IsLoggedOut)
      {
        return;
      }

      OnGoToTab(BackstageId);
      Mediator.NotifyColleagues<Core.MediatorMessages>(Core.MediatorMessages.GotoBackstageMenuItem, "About");
    }

    private void OnUserEchoCommand()
    {
      // Opens the feedback page with the shell's default handler for the address.
      System.Diagnostics.Process.Start("https://feedback.example/communities/40-measurement-systems/categories/51-inspect/topics");
    }

    #endregion

    #region | Methods |

    /// <summary>
    /// A string is matched case-insensitively against tab IDs, so "backstage" selects index 0. Any
    /// other object is compared with each tab view's runtime type. The loop does not stop early, so
    /// the last match wins, and no match leaves the selection unchanged.
    /// </summary>
    private void OnGoToTab(object i_Obj)
    {
      if (i_Obj is string str)
      {
        for (var i = 0; i < TabViews.Count; ++i)
        {
          if (string.Compare(TabViews[i].ID, str, StringComparison.InvariantCultureIgnoreCase) == 0)
          {
            SelectedTabIndex = i;
          }
        }
      }
      else
      {
        for (var i = 0; i < TabViews.Count; ++i)
        {
          if (Equals(TabViews[i].View.GetType(), i_Obj))
          {
            SelectedTabIndex = i;
          }
        }
      }
    }

    /// <summary>
    /// Only adapters that implement both IAdapterTerminate and IAdapterCanTerminate are asked. The
    /// first refusal shows its message (Item2) and returns false without asking the rest. No
    /// applications gives true.
    /// </summary>
    public bool CanTerminateApplicationAdapter()
    {
      foreach (var application in Container.Applications)
      {
        if (application is IAdapterTerminate terminate)
        {
          if (terminate is IAdapterCanTerminate adapterCanTerminate)
          {
            var result = adapterCanTerminate.CanTerminate();

            if (!result.Item1)
            {
              new MessageBoxService().ShowError(result.Item2);
              return false;
            }
          }
        }
      }

      return true;
    }

    public async Task TerminateApplicationAdapters()
    {
      try
      {
        // The terminate tasks run on the thread pool and are awaited together. WhenAll rethrows
        // the first failure only after all of them have ended.
        await Task.Run(() => Task.WhenAll(Container.Applications.OfType<IAdapterTerminate>().Select(i_Adapter => i_Adapter.Terminate())));
      }
      catch (Exception e)
      {
        // The window closes or the program quits all the same.
        NLog.LogManager.GetCurrentClassLogger().Error(e);
      }
    }

    private void OnShowHelpCommand()
    {
      HelpView?.ShowMainPage();
    }

    /// <summary>
    /// The hidden backstage tab is added before Ui loads the container's tabs, so index 1 is the
    /// first loaded tab and is selected first.
    /// </summary>
    public override void Load()
    {
      TabViews.Add(new TabView { ShouldHideOtherNavigationItems = true, View = new BackstageView(), IsHidden = true, ID = BackstageId });
      Ui.HoneycombLoadTabViews(TabViews, Container);
      SelectedTabIndex = 1;

      IsLoggedOut = true;
      // Captured once, so the LoggedIn handler below can show or hide the backstage on every login
      // change.
      var backstageView = TabViews.FirstOrDefault(i_View => i_View.ID.Equals(BackstageId));

      Mediator.Register<Core.MediatorMessages>(Core.MediatorMessages.LoggedIn, async i_IsLoggedIn =>
      {
        // A login calls LoginService.Login; a logout only hides the backstage again.
        IsLoggedOut = !(bool)i_IsLoggedIn;

        if (!IsLoggedOut)
        {
          LoginService.Login(this);
        }

        if (backstageView != null)
        {
          backstageView.IsHidden = IsLoggedOut;
        }
      });

      // The update check runs on the thread pool and is not awaited, so IsUpdateAvailable turns
      // true some time after Load returns.
      Task.Run(() => IsUpdateAvailable = _updateService.IsUpdateAvailable());

      // Defaults to Auto (0). Because the property starts at 0, restoring Auto does not trigger a
      // save.
      BackstageMenuState = (int)Settings.Get("BackstageMenuState", BackstageMenuStates.Auto);
    }

    public override void UnLoad()
    {
      
    }

    /// <summary>
    /// Raises a change notification for User without replacing the token, so bindings read its
    /// current values again.
    /// </summary>
    public void RefreshUser()
    {
      RaisePropertyChanged(nameof(User));
    }

    #endregion
  }
}
