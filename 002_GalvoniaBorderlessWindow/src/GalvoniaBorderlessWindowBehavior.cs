/*
 * Makes a WPF window that draws its own chrome behave like a standard window. On attach it binds
 * the system close, maximize, minimize and restore commands to the window and applies a window
 * Style. That Style is the explicit Style if one is set; otherwise it is found by key, after
 * optionally merging a resource dictionary loaded from a pack path. Once the native window exists,
 * it hooks the message loop so that a maximized window fills the work area of its monitor rather
 * than the full monitor bounds. Style, AlternateStyle and IsToolWindow are read only in
 * OnAttached, so setting them later has no effect.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Interop;
using Point=System.Windows.Point;

namespace Galvonia.BorderlessWindow
{
  /// <summary>
  /// Attached to a Window, for example through Interaction.Behaviors; every command handler below
  /// acts on AssociatedObject, that window.
  /// </summary>
  public class GalvoniaBorderlessWindowBehavior : Behavior<Window>
  {
    #region Dependency Properties

    public Style Style
    {
      get { return (Style) GetValue( StyleProperty ); }
      set { SetValue( StyleProperty, value ); }
    }

    /// <summary>
    /// Holds either a resource key or, when AlternateIsFile is true, a relative pack path to a
    /// resource dictionary.
    /// </summary>
    [Obsolete("Use Style with normal StaticResource style lookup of style resource instead of this string version")]
    public string AlternateStyle
    {
      get { return (string) GetValue( AlternateStyleProperty ); }
      set { SetValue( AlternateStyleProperty, value ); }
    }
    public bool AlternateIsFile
    {
      get { return (bool) GetValue( AlternateIsFileProperty ); }
      set { SetValue( AlternateIsFileProperty, value ); }
    }

    /// <summary>
    /// Obsolete as an error, so any code that reads or writes this property fails to compile;
    /// nothing in this class reads it.
    /// </summary>
    [Obsolete( "WindowDropShadowMargin is no longer used as it was causing too many performance problems.", true )]
    public Thickness WindowDropShadowMargin
    {
      get { return (Thickness)GetValue( WindowDropShadowMarginProperty ); }
      set { SetValue( WindowDropShadowMarginProperty, value ); }
    }
    
    /// <summary>
    /// When true at attach time, replaces AlternateStyle with the tool-window key, even if
    /// AlternateStyle was set explicitly.
    /// </summary>
    public bool IsToolWindow
    {
      get { return (bool) GetValue( IsToolWindowProperty ); }
      set { SetValue( IsToolWindowProperty, value ); }
    }

    public static readonly DependencyProperty StyleProperty = DependencyProperty.Register( "Style", 
      typeof( Style ), typeof( GalvoniaBorderlessWindowBehavior ), new UIPropertyMetadata( null ) );
    public static readonly DependencyProperty AlternateStyleProperty = DependencyProperty.Register( 
      "AlternateStyle", typeof( string ), typeof( GalvoniaBorderlessWindowBehavior ), new UIPropertyMetadata( "" ) );

    public static readonly DependencyProperty AlternateIsFileProperty = DependencyProperty.Register( "AlternateIsFile",
      typeof ( bool ), typeof ( GalvoniaBorderlessWindowBehavior ), new UIPropertyMetadata ( false ) );
    public static readonly DependencyProperty WindowDropShadowMarginProperty = DependencyProperty.Register(
      "WindowDropShadowMargin", typeof( Thickness ), typeof( GalvoniaBorderlessWindowBehavior ),
      new UIPropertyMetadata( new Thickness( 10.0 )) );

    public static readonly DependencyProperty IsToolWindowProperty = DependencyProperty.Register("IsToolWindow",
      typeof(bool), typeof(GalvoniaBorderlessWindowBehavior), new UIPropertyMetadata(false));

    #endregion

    protected override void OnAttached()
    {
      AssociatedObject.CommandBindings.Add(
        new CommandBinding(
          SystemCommands.CloseWindowCommand,
          OnCloseWindow ) );
      AssociatedObject.CommandBindings.Add(
        new CommandBinding(
          SystemCommands.MaximizeWindowCommand,
          OnMaximizeWindow,
          OnCanResizeWindow ) );
      AssociatedObject.CommandBindings.Add(
        new CommandBinding(
          SystemCommands.MinimizeWindowCommand,
          OnMinimizeWindow,
          OnCanMinimizeWindow ) );
      AssociatedObject.CommandBindings.Add(
        new CommandBinding(
          SystemCommands.RestoreWindowCommand,
          OnRestoreWindow,
          OnCanResizeWindow ) );

      // IsToolWindow wins over a given AlternateStyle; the built-in dictionary file is used only
      // when neither is supplied.
      if( IsToolWindow )
        this.AlternateStyle = "GalvoniaBorderlessToolWindowStyle";
      else if( string.IsNullOrEmpty( AlternateStyle ) )
      {
        AlternateStyle = "/Galvonia.BorderlessWindow;component/Resources/GalvoniaBorderlessWindowStyle.xaml";
        AlternateIsFile = true;
      }

      // Subscribed before styling because the HWND does not exist yet; the hook can only be added
      // once SourceInitialized fires.
      AssociatedObject.SourceInitialized += AssociatedObjectOnSourceInitialized;

      string alternateUri = AlternateStyle;

      string alternateKey = AlternateStyle;
      if( AlternateIsFile )
      {
        // The Style is expected under a key equal to the file name, e.g.
        // ".../GalvoniaBorderlessWindowStyle.xaml" gives the key "GalvoniaBorderlessWindowStyle".
        alternateKey = System.IO.Path.GetFileNameWithoutExtension( alternateUri );
        Uri fileUri = new Uri( alternateUri, UriKind.Relative );
        try
        {
          ResourceDictionary resourceDictionary = new ResourceDictionary {Source = fileUri};
          // Merging into application resources lets the later FindResource on the window resolve
          // the key.
          Application.Current.Resources.MergedDictionaries.Add( resourceDictionary );
        }
        catch( Exception e )
        {
          // A load failure is reported together with the currently merged dictionaries, and
          // attaching continues to the key lookup.
          StringBuilder sb = new StringBuilder();
          GetDictionaries( sb, Application.Current.Resources.MergedDictionaries );
          MessageBox.Show( String.Format( "While trying to load AlternateStyle( {0} ) from a file, we encountered the following error:\r\n\t{1}\n\nLoaded styles:\n\t{2}", alternateKey, e.Message, sb), "Lorretro.BorderlessWindow" );
        }
      }

      // An explicit Style skips key lookup entirely.
      if ( Style == null )
      {
        Style templateStyle = null;

        try
        {
          // FindResource throws if the key is missing, and `as` yields null for a non-Style
          // resource; in both cases the window's existing Style is kept.
          templateStyle = AssociatedObject.FindResource( alternateKey ) as Style;
        }
        catch( Exception e )
        {
          StringBuilder sb = new StringBuilder();
          GetDictionaries( sb, Application.Current.Resources.MergedDictionaries );
          MessageBox.Show( String.Format( "While trying to load AlternateStyle( {0} ) we encountered the following error:\r\n\t{1}\n\nLoaded styles:\n\t{2}", alternateKey, e.Message, sb ), "Lorretro.BorderlessWindow" );
        }
        
        if( templateStyle != null )
          AssociatedObject.Style = templateStyle;
      }
      else
      {
        AssociatedObject.Style = Style;
      }
    }

    /// <summary>
    /// Appends each merged dictionary's Source, tab-separated, recursing into nested merged
    /// dictionaries and writing each parent's BaseUri before its children.
    /// </summary>
    private static void GetDictionaries( StringBuilder i_List, Collection< ResourceDictionary > i_MergedDictionaries )
    {
      foreach ( ResourceDictionary dictionary in i_MergedDictionaries )
      {
        if ( dictionary.Source != null )
          i_List.Append( (dictionary.Source + "\n\t") );

        if ( dictionary.MergedDictionaries.Count > 0 )
        {
          System.Windows.Markup.IUriContext context = dictionary;
          i_List.Append( context.BaseUri + "\n\t");
          GetDictionaries( i_List, dictionary.MergedDictionaries );
        }
      }
    }


    private void AssociatedObjectOnSourceInitialized( object i_Sender, EventArgs i_EventArgs )
    {
      IntPtr handle = ( new WindowInteropHelper( AssociatedObject ) ).Handle;
      HwndSource hwndSource = HwndSource.FromHwnd( handle );
      // FromHwnd can return null, in which case no hook is installed and maximizing keeps default
      // sizing.
      hwndSource?.AddHook( WindowProc );
    }

    /// <summary>
    /// Only the message handled by WmGetMinMaxInfo is acted on; all others pass through untouched.
    /// </summary>
    private IntPtr WindowProc( IntPtr i_Hwnd, int i_Msg, IntPtr i_WParam, IntPtr i_LParam, ref bool i_Handled )
    {
      switch( i_Msg )
      {
        case 0x0024:
          WmGetMinMaxInfo( i_Hwnd, i_LParam );
          break;
      }

      // Handled is left false, so the edited structure continues on to later hooks and default
      // window processing.
      return (IntPtr)0;
    }

    /// <summary>
    /// Reads the MINMAXINFO at lParam, replaces the maximized position, size and maximum tracking
    /// size with the nearest monitor's work area, and writes it back in place.
    /// </summary>
    private static void WmGetMinMaxInfo( IntPtr i_Hwnd, IntPtr i_LParam )
    {
      MINMAXINFO mmi = (MINMAXINFO)Marshal.PtrToStructure( i_LParam, typeof( MINMAXINFO ) );

      // Adjust the maximized size and position to fit the work area of the correct monitor.
      int MONITOR_DEFAULTTONEAREST = 0x00000002;

      IntPtr monitor = MonitorFromWindow( i_Hwnd, MONITOR_DEFAULTTONEAREST );
      if ( System.IntPtr.Zero != monitor )
      {
        MONITORINFO monitorInfo = new MONITORINFO();
        // Fills rcMonitor (the whole screen) and rcWork (the screen minus reserved areas such as
        // the taskbar).
        GetMonitorInfo( monitor, monitorInfo );
        
        RECT rcWorkArea = monitorInfo.rcWork;
        RECT rcMonitorArea = monitorInfo.rcMonitor;
        
        // The position is relative to the monitor's origin. Example: monitor top 0 and work-area
        // top 40 give y = 40, so the maximized window starts below a 40-pixel top bar.
        mmi.ptMaxPosition.x = Math.Abs( rcWorkArea.left - rcMonitorArea.left );
        mmi.ptMaxPosition.y = Math.Abs( rcWorkArea.top - rcMonitorArea.top );

        // For a 1920x1080 monitor with a 40-pixel bar, this gives 1920x1040.
        mmi.ptMaxSize.x = Math.Abs( rcWorkArea.right - rcWorkArea.left );
        mmi.ptMaxSize.y = Math.Abs( rcWorkArea.bottom - rcWorkArea.top );

        // Equal to the maximized size, so resizing by dragging cannot make the window larger than
        // the work area.
        mmi.ptMaxTrackSize.x = mmi.ptMaxSize.x;
        mmi.ptMaxTrackSize.y = mmi.ptMaxSize.y;
      }

      // Without this copy back, the edits made on the managed copy would never reach the system.
      Marshal.StructureToPtr( mmi, i_LParam, true );
    }

    [DllImport( "user32" )]
    internal static extern bool GetMonitorInfo( IntPtr i_HMonitor, MONITORINFO i_Lpmi );

    [DllImport( "User32" )]
    internal static extern IntPtr MonitorFromWindow( IntPtr i_Handle, int i_Flags );

    [DllImport( "User32" )]
    internal static extern IntPtr SetWindowPos( IntPtr i_HWnd, IntPtr i_HWndInsertAfter, int i_X, int i_Y, int i_Cx,
                                                int i_Cy, SetWindowPosFlags i_UFlags );
        
    /// <summary>
    /// Serves both Maximize and Restore: these are enabled only in the two resizable modes.
    /// </summary>
    private void OnCanResizeWindow( object i_Sender, CanExecuteRoutedEventArgs i_E )
    {
      i_E.CanExecute = ( AssociatedObject.ResizeMode == ResizeMode.CanResize ) ||
                       ( AssociatedObject.ResizeMode == ResizeMode.CanResizeWithGrip );
    }

    private void OnCanMinimizeWindow( object i_Sender, CanExecuteRoutedEventArgs i_E )
    {
      // Unlike maximize, minimize is also allowed in CanMinimize mode.
      i_E.CanExecute = ( AssociatedObject.ResizeMode != ResizeMode.NoResize );
    }

    private void OnCloseWindow( object i_Target, ExecutedRoutedEventArgs i_E )
    {
      SystemCommands.CloseWindow( AssociatedObject );
    }

    private void OnMaximizeWindow( object i_Target, ExecutedRoutedEventArgs i_E )
    {
      SystemCommands.MaximizeWindow( AssociatedObject );
    }

    private void OnMinimizeWindow( object i_Target, ExecutedRoutedEventArgs i_E )
    {
      SystemCommands.MinimizeWindow( AssociatedObject );
    }

    private void OnRestoreWindow( object i_Target, ExecutedRoutedEventArgs i_E )
    {
      SystemCommands.RestoreWindow( AssociatedObject );
    }
  }
}
