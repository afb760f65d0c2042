/*
 * Code-behind for the main window: it restores and saves the window's size, position and state
 * through Settings, shows the window when a ShowMainView mediator message arrives, and closes help
 * when the window moves or loses focus. Closing runs in two passes. The first pass cancels the
 * close and asks MainViewModel whether the adapters may terminate. It then logs out or terminates
 * the adapters and calls Close again, and _logoutDone lets that second pass through.
 * WindowStateChanged is raised on every window state change and on every ShowMainView message.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Windows.Interop;

using System.Linq;
using Beehive.Core;
using Beehive.Properties;
using Beehive.Services;
using Beehive.Utilities;

using Galvonia;
using Galvonia.Base;
using Galvonia.Services.MessageBox;
using Galvonia.Services.Services;
using Galvonia.Threading;
using Galvonia.Threading.Mediator;
using Galvonia.UniversalSettings;

namespace Beehive.Views.MainView
{
  using Galvonia.Services.Models;
  using Services;
  using System.Windows.Media;

  public partial class MainView
  {
    /// <summary>
    /// Set only once the shutdown sequence has finished, so the re-entrant Close call in the
    /// closing handler is not cancelled a second time.
    /// </summary>
    private bool _logoutDone;
    public Action WindowStateChanged { get; set; }
    public bool DoesNeedToShow { get; set; }

    #region | Construction |

    public MainView() : base (false)
    {
      InitializeComponent();
      // Appends the administrator resource text to the title only when the process runs elevated.
      this.Title = this.Title + (Utilities.Utilities.IsRunAsAdmin() ? Properties.Resources.MainView_MainView_Administrator : string.Empty);

      // If we're designing, then we need to know before we get to the main view model.
      if (ViewModelBase.IsInDesignModeStatic)
      {
        return;
      }

      IoC.Current.Container
        .GetInstance<IMediator>()
        .Register<MediatorMessages>(MediatorMessages.ShowMainView, (i_Arg =>
        {
          // A null argument counts as false; the window is then put back in the taskbar, made
          // visible and restored from a minimized or maximized state.
          this.DoesNeedToShow = (bool?)i_Arg ?? false;
          this.ShowInTaskbar = true;
          this.Visibility = Visibility.Visible;
          this.WindowStateChanged?.Invoke();
          SystemCommands.RestoreWindow(this);
        }), Options.WeakReference);
    }

    #endregion

    #region | Methods |

    protected override Type GetViewModelType()
    {
      return typeof (MainViewModel);
    }

    private void MainView_OnLoaded(object i_Sender, RoutedEventArgs i_E)
    {
      // IsOnScreen tests the stored bounds, not the current ones. With a work area of 1920 x 1040
      // and an 800 x 600 window, the window is placed at left 560, top 220.
      if (!this.IsOnScreen())
      {
        // The window's top-left corner isn't in a valid location.  Center it on the primary monitor.
        var workingRectangle = SystemParameters.WorkArea;
        this.Left = (workingRectangle.Right - this.Width) / 2;
        this.Top = (workingRectangle.Bottom - this.Height) / 2;
      }
      else
      {
        this.Width = Settings.Get(() => this.Width, 800.0);
        this.Height = Settings.Get(() => this.Height, 600.0);
        this.Top = Settings.Get(() => this.Top, 100.0);
        this.Left = Settings.Get(() => this.Left, 100.0);
        this.WindowState = Settings.Get("WindowState", this.WindowState);
      }

      // Runs after either branch, so the window ends up in the stored WindowState, or in Normal
      // when none is stored.
      this.WindowState = Settings.Get(() => WindowState, WindowState.Normal);
      Activate();
    }

    /// <summary>
    /// Builds a rectangle from the stored Left, Top, Width and Height, truncated to int and
    /// defaulting to 100, 100, 800, 600. It returns true when the working area of any connected
    /// screen overlaps that rectangle.
    /// </summary>
    public bool IsOnScreen()
    {
      // Try to get the Window's left, top, width and height from the application's settings.  If it can't find those, then use some default values.
      var windowRect = new System.Drawing.Rectangle(
        (int)Settings.Get(() => this.Left, 100.0), (int)Settings.Get(() => this.Top, 100.0), (int)Settings.Get(() => this.Width, 800.0),
        (int)Settings.Get(() => this.Height, 600.0));
      return System.Windows.Forms.Screen.AllScreens.Any(i_X => i_X.WorkingArea.IntersectsWith(windowRect));
    }

    /// <summary>
    /// Subscribers are told of the change before the base class raises StateChanged.
    /// </summary>
    protected override void OnStateChanged(EventArgs i_E)
    {
      this.WindowStateChanged?.Invoke();
      base.OnStateChanged(i_E);
    }

    /// <summary>
    /// Settings are written on every pass but saved to disk only when the app is not restarting.
    /// The close is held back only while _logoutDone is false and the DataContext is a
    /// MainViewModel.
    /// </summary>
    private async void MainView_OnClosing(object i_Sender, CancelEventArgs i_CancelEventArgs)
    {
      Settings.Set(() => this.Width);
      Settings.Set(() => this.Height);
      Settings.Set(() => this.Top);
      Settings.Set(() => this.Left);
      Settings.Set("WindowState", WindowState.ToString());

      if (!App.IsRestarting)
      {
        Settings.Save();
      }

      // Need to wait for the main view model to allow termination of application adapters.
      if (!(i_Sender is MainView view))
      {
        return;
      }

      if (_logoutDone)
      {
        return;
      }

      if (!(view.DataContext is MainViewModel viewModel))
      {
        return;
      }

      // Cancel must be set before the first await, because WPF reads it as soon as the handler
      // returns; Task.Yield lets the handler return and runs the rest as a continuation on the
      // dispatcher.
      i_CancelEventArgs.Cancel = true;

      await Task.Yield();
      // Starts as true, so if the adapter check throws, the finally block still closes the window.
      var canQuit = true;
      try
      {
        canQuit = viewModel.CanTerminateApplicationAdapter();
        if (canQuit)
        {
          view.IsEnabled = false;

          if (Services.LoginService.IsLoggedIn)
          {
            // On this path the finally block still marks logout as done and closes the window, but
            // TerminateApplicationAdapters is not called here.
            await Services.LoginService.Logout(viewModel);
            return;
          }

          await viewModel.TerminateApplicationAdapters();
        }
      }
      finally
      {
        if (canQuit)
        {
          this._logoutDone = true;
          // Re-enters the closing handler, which now saves settings and returns without
          // cancelling, so the window really closes.
          view.Close();
          view.IsEnabled = true;
        }
      }
    }

    /// <summary>
    /// Help is dismissed when the window moves; deactivation below does the same.
    /// </summary>
    private void MainView_OnLocationChanged(object i_Sender, EventArgs i_E)
    {
      if (!(i_Sender is Window window))
      {
        return;
      }

      (this.DataContext as MainViewModel)?.HelpView.CloseHelp(false);
    }

    private void MainView_OnDeactivated(object i_Sender, EventArgs i_E)
    {
      (this.DataContext as MainViewModel)?.HelpView.CloseHelp(false);
    }

    #endregion
  }
}
