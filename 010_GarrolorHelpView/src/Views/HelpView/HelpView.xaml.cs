using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

using Galvonia;
using Galvonia.Base;

using Garrolor.Help.View.Enums;
using Garrolor.Help.View.Helpers;
using Garrolor.Help.View.Interfaces;

namespace Garrolor.Help.View.Views.HelpView
{
    using System.Windows;
    using System.Windows.Navigation;

    /// <summary>
    /// Interaction logic for HelpView.xaml
    /// </summary>
    public partial class HelpView : ViewBase, IHelpView
    {
        #region Public Properties

        /// <summary>
        /// WindowTitle Dependency Property
        /// </summary>
        public static readonly DependencyProperty WindowTitleProperty =
            DependencyProperty.Register("WindowTitle", typeof(string), typeof(HelpView),
                new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// Gets or sets the WindowTitle property.  This dependency property 
        /// indicates Title of the help window.
        /// </summary>
        [Category("Garrolor Help")]
        [Description("Title of the help window")]
        public string WindowTitle
        {
            get { return (string)GetValue(WindowTitleProperty); }
            set { SetValue(WindowTitleProperty, value); }
        }

        /// <summary>
        /// Gets the WindowTitle property.  This dependency property 
        /// indicates Title of the help window.
        /// </summary>
        public static string GetWindowTitle(DependencyObject i_Obj)
        {
            return (string)i_Obj.GetValue(WindowTitleProperty);
        }

        /// <summary>
        /// Sets the WindowTitle property.  This dependency property 
        /// indicates Title of the help window.
        /// </summary>
        public static void SetWindowTitle(DependencyObject i_Obj, string i_Value)
        {
            i_Obj.SetValue(WindowTitleProperty, i_Value);
        }

        /// <summary>
        /// HelpType Dependency Property
        /// </summary>
        public static readonly DependencyProperty HelpTypeProperty =
            DependencyProperty.Register("HelpType", typeof(ViewHelpType), typeof(HelpView),
                new UIPropertyMetadata(ViewHelpType.ChmHelp));

        /// <summary>
        /// Gets or sets the HelpType property.  This dependency property 
        /// indicates Help type.
        /// </summary>
        [Category("Garrolor Help")]
        [Description("Help type")]
        public ViewHelpType HelpType
        {
            get { return (ViewHelpType)GetValue(HelpTypeProperty); }
            set { SetValue(HelpTypeProperty, value); }
        }

        /// <summary>
        /// HelpFileName Dependency Property
        /// </summary>
        public static readonly DependencyProperty HelpFileNameProperty =
            DependencyProperty.Register("HelpFileName", typeof(string), typeof(HelpView),
                new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// Gets or sets the HelpFileName property.  This dependency property 
        /// indicates Default help file name.
        /// </summary>
        [Category("Garrolor Help")]
        [Description("Default help file name")]
        public string HelpFileName
        {
            get { return (string)GetValue(HelpFileNameProperty); }
            set { SetValue(HelpFileNameProperty, value); }
        }

        /// <summary>
        /// CanExecute Dependency Property
        /// </summary>
        public static readonly DependencyProperty CanExecuteProperty =
            DependencyProperty.Register("CanExecute", typeof(bool), typeof(HelpView),
                new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets the CanExecute property.  This dependency property 
        /// indicates Can Execute Help.
        /// </summary>
        [Category("Garrolor Help")]
        [Description("Can Execute Help")]
        public bool CanExecute
        {
            get { return (bool)GetValue(CanExecuteProperty); }
            set { SetValue(CanExecuteProperty, value); }
        }

        /// <summary>
        /// Gets the CanExecute property.  This dependency property 
        /// indicates Can Execute Help.
        /// </summary>
        public static bool GetCanExecute(DependencyObject i_Obj)
        {
            return (bool)i_Obj.GetValue(CanExecuteProperty);
        }

        /// <summary>
        /// Sets the CanExecute property.  This dependency property 
        /// indicates Can Execute Help.
        /// </summary>
        public static void SetCanExecute(DependencyObject i_Obj, bool i_Value)
        {
            i_Obj.SetValue(CanExecuteProperty, i_Value);
        }

        /// <summary>
        /// Gets or sets view model datacontext
        /// </summary>
        public static HelpViewModel HelpViewDataContext { get; set; }

        /// <summary>
        /// Gets or sets OnVisibilityChanged
        /// </summary>
        public Action<bool> OnVisibilityChanged { get => _OnVisibilityChanged; set => _OnVisibilityChanged = value; }

        #endregion

        #region Private Variables

        /// <summary>
        /// These fields are static, so every HelpView shares one visibility callback, one topic
        /// table and one help provider.
        /// </summary>
        private static Action<bool> _OnVisibilityChanged;
        /// <summary>
        /// One topic table for the whole process. Each loaded view model gets this same dictionary,
        /// so topics added before or after loading reach it. Add throws on a duplicate key.
        /// </summary>
        private static readonly Dictionary<string, object> TableContentOfTopics = new Dictionary<string, object>();
        private static string _HelpProviderName;
        private static IHelpProviderInfo _HelpProviderInfo;

        #endregion

        #region Constructor

        /// <summary>
        /// Default ctor
        /// </summary>
        public HelpView()
        {
            this.InitializeComponent();

            // Settings are copied into the view model on Loaded, once DataContext is available,
            // not in the constructor.
            Loaded += HelpView_Loaded;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Help Content Box Visibility Changed
        /// </summary>
        private void MainHelpView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            OnVisibilityChanged?.Invoke((bool)e.NewValue);
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Loaded method
        /// </summary>
        private void HelpView_Loaded(object sender, RoutedEventArgs e)
        {
            var helpView = sender as HelpView;
            // Each HelpView that loads replaces the static HelpViewDataContext, so ShowHelp,
            // CloseHelp and MakeHelpProvider act on the last one loaded.
            HelpViewDataContext = helpView?.DataContext as HelpViewModel;

            if (HelpViewDataContext != null)
            {
                // The dependency property values are copied once; later changes to them do not
                // reach the view model.
                HelpViewDataContext.Title = this.WindowTitle;
                HelpViewDataContext.HelpType = this.HelpType;
                HelpViewDataContext.DefaultHelpFileName = this.HelpFileName;
                HelpViewDataContext.CanExecute = this.CanExecute;
                HelpViewDataContext.TableContentOfTopics = HelpView.TableContentOfTopics;
                // Reapplies a provider set by MakeHelpProvider before this view loaded. It runs
                // after HelpType and HelpFileName are copied, so the provider's values win.
                if (_HelpProviderInfo != null) HelpViewDataContext.MakeHelpProvider(_HelpProviderName, _HelpProviderInfo);
            }

            HelpBrowser.Navigated += HelpBrowser_Navigated;
            MainHelpView.IsVisibleChanged += MainHelpView_IsVisibleChanged;
        }

        public void ShowMainPage()
        {
            // A null message puts the view model in tooltip help mode, after its CanExecute and
            // file name checks.
            HelpViewDataContext?.ShowHelp(null);
        }

        /// <summary>
        /// Shows the help of input obj
        /// </summary>
        public void ShowHelp(object i_Object)
        {
            HelpViewDataContext?.ShowHelp(i_Object);
        }

        /// <summary>
        /// Adds HelpTopic
        /// </summary>
        public void AddHelpTopic(string i_TopicKey, object i_Topic)
        {
            HelpView.TableContentOfTopics.Add(i_TopicKey, i_Topic);
        }

        /// <summary>
        /// Adds a help topic that the given help file shows
        /// </summary>
        public void AddContextHelpTopic(string i_HelpProvider, string i_HelpFileName, string i_TopicKey, string i_Topic)
        {
            // Stored as "file#topic", for example "guide.htm" and "intro" give "guide.htm#intro".
            // FindTopicPage splits this at '#' to check that the file exists and keeps the anchor.
            HelpView.TableContentOfTopics.Add(i_TopicKey, i_HelpFileName + "#" + i_Topic);
        }

        /// <summary>
        /// Makes the help provider that help is shown from
        /// </summary>
        public void MakeHelpProvider(string i_Name, IHelpProviderInfo i_Info)
        {
            // Kept in static fields so a HelpView that loads later still gets the provider. It is
            // applied now only if a view model has already loaded.
            _HelpProviderName = i_Name;
            _HelpProviderInfo = i_Info;
            HelpViewDataContext?.MakeHelpProvider(i_Name, i_Info);
        }

        /// <summary>
        /// Closes help: the help tooltips, and the help content when i_CloseContent
        /// </summary>
        public void CloseHelp(bool i_CloseContent)
        {
            // Tooltip mode is always closed. Content mode is closed only when i_CloseContent is
            // true.
            if (i_CloseContent || HelpViewDataContext?.HelpMode == HelpViewModel.ViewHelpModes.ViewHelpToolTips)
                HelpViewDataContext?.CloseHelp();
        }

        private void HelpBrowser_Navigated(object sender, NavigationEventArgs e)
        {
            // Set after every navigation, because the browser object is reached through the loaded
            // document.
            SetSilent(HelpBrowser, true); // hide script errors
        }

        protected override System.Type GetViewModelType()
        {
            return typeof(HelpViewModel);
        }

        /// <summary>
        /// Sets Silent on the WebBrowser's underlying browser object through COM, which suppresses
        /// script error dialogs. Before a document is loaded, Document is null and nothing happens.
        /// </summary>
        public static void SetSilent(System.Windows.Controls.WebBrowser browser, bool silent)
        {
            if (browser == null)
            {
                throw new ArgumentNullException("browser");
            }

            // get an IWebBrowser2 from the document
            IOleServiceProvider sp = browser.Document as IOleServiceProvider;
            if (sp != null)
            {
                Guid IID_IWebBrowserApp = new Guid("0002DF05-0000-0000-C000-000000000046");
                Guid IID_IWebBrowser2 = new Guid("D30C1661-CDAF-11d0-8A3E-00C04FC9E26E");

                object webBrowser;
                // The returned HRESULT is ignored; the null check below covers an empty result.
                sp.QueryService(ref IID_IWebBrowserApp, ref IID_IWebBrowser2, out webBrowser);
                // Silent is set late-bound through IDispatch, so no interop types for the browser
                // are needed.
                webBrowser?.GetType().InvokeMember("Silent", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.PutDispProperty, null, webBrowser, new object[] { silent });
            }
        }

        /// <summary>
        /// Local declaration of the COM service provider interface used to query the document.
        /// PreserveSig returns the HRESULT instead of throwing.
        /// </summary>
        [ComImport, Guid("6D5140C1-7436-11CE-8034-00AA006009FA"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IOleServiceProvider
        {
            [PreserveSig]
            int QueryService(
                [In] ref Guid guidService,
                [In] ref Guid riid,
                [MarshalAs(UnmanagedType.IDispatch)] out object ppvObject);
        }

        #endregion
    }
}
