using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using Galvonia;
using Galvonia.Base;
using Galvonia.Commands;

using Garrolor.Help.View.Enums;
using Garrolor.Help.View.Errors;
using Garrolor.Help.View.Helpers;
using Garrolor.Help.View.Interfaces;
using Garrolor.Help.View.Models;

namespace Garrolor.Help.View.Views.HelpView
{
    /// <summary>
    /// Represents Garrolor Help View model class
    /// </summary>
    public class HelpViewModel : DynamicStatusViewModelBase
    {
        #region Constructor

        /// <summary>
        /// Default ctor
        /// </summary>
        public HelpViewModel()
        {
            // This instance starts with its own empty table; HelpView replaces it with the shared
            // static table on Loaded.
            TableContentOfTopics = new Dictionary<string, object>();
            // Each new instance becomes the target of the Help command binding and replaces any
            // earlier one.
            Garrolor.Help.View.Helpers.HelpProvider.ViewModel = this;
            HelpMode = ViewHelpModes.None;
            CanExecute = true;
            CloseHelpComnmand = new RelayCommand(CloseHelp);
        }

        #endregion

        #region Public Properties  

        /// <summary>
        /// Gets or sets the value of CanExecute
        /// </summary>
        public bool CanExecute { get; set; }

        /// <summary>
        /// Gets or sets the value of HelpMode
        /// </summary>
        public ViewHelpModes HelpMode
        {
            get => Get(() => HelpMode);
            set => Set(() => HelpMode, value);
        }

        /// <summary>
        /// Represents HelpTitle
        /// </summary>
        public string Title
        {
            get => Get(() => Title);
            set => Set(() => Title, value);
        }

        /// <summary>
        /// Gets or sets value of HelpType
        /// </summary>
        public ViewHelpType HelpType
        {
            get => Get(() => HelpType);
            set => Set(() => HelpType, value);
        }

        /// <summary>
        /// Gets or sets default HelpFileName
        /// </summary>
        public string DefaultHelpFileName
        {
            get => Get(() => DefaultHelpFileName);
            set => Set(() => DefaultHelpFileName, value);
        }

        /// <summary>
        /// Gets or sets the name of the help provider, reported with help errors
        /// </summary>
        public string HelpProviderName { get; set; }

        /// <summary>
        /// Gets or sets the help provider that help is shown from
        /// </summary>
        public IHelpProviderInfo HelpProviderInfo { get; set; }

        /// <summary>
        /// Gets or sets value of CloseHelpComnmand
        /// </summary>
        public RelayCommand CloseHelpComnmand { get; set; }

        /// <summary>
        /// Gets or sets HelpTitleText
        /// </summary>
        public string HelpTitleText
        {
            get => Get(() => HelpTitleText);
            set => Set(() => HelpTitleText, value);
        }

        /// <summary>
        /// Gets or sets HelpBodyText
        /// </summary>
        public string HelpBodyText
        {
            get => Get(() => HelpBodyText);
            set => Set(() => HelpBodyText, value);
        }

        /// <summary>
        /// Gets or sets HelpContext
        /// </summary>
        public string HelpContext
        {
            get => Get(() => HelpContext);
            set => Set(() => HelpContext, value);
        }

        /// <summary>
        /// Gets or sets value of HelpHtmlUrl
        /// </summary>
        public string HelpHtmlUrl
        {
            get => Get(() => HelpHtmlUrl);
            set => Set(() => HelpHtmlUrl, value);
        }

        /// <summary>
        /// Gets or sets value of TableContentOfTopics
        /// </summary>
        public Dictionary<string, object> TableContentOfTopics { get; set; }

        public enum ViewHelpModes
        {
            None,
            ViewHelpToolTips,
            ViewHelpContent
        }

        #endregion

        #region Private Methods

        [DllImport("User32.Dll")]
        private static extern IntPtr FindWindow(string i_ClassName, string i_WindowName);

        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr i_hWnd, uint i_Msg, int i_wParam, int i_lParam);

        private const int WmSyscommand = 0x0112;
        private const int ScClose = 0xF060;

        #endregion

        #region Public Methods

        /// <summary>
        /// Shows help
        /// </summary>
        public void ShowHelp(object i_Obj)
        {
            // Checks run in order: disabled, then no file name, then the mode is chosen. A
            // disabled view model never reports errors.
            if (!CanExecute)
            {
                return;
            }

            if (string.IsNullOrEmpty(DefaultHelpFileName))
            {
                HelpErrorHandler.Report(HelpProviderName, new HelpFileError { ErrorType = FileErrorTypes.NullFileName });
                return;
            }

            if (HelpType == ViewHelpType.ChmHelp)
            {
                // CHM help only: closes one top-level window of class "HH Parent" with
                // WM_SYSCOMMAND/SC_CLOSE, even when the request turns out to be tooltip mode.
                var hWnd = FindWindow("HH Parent", null);
                if (hWnd.ToInt32() != 0)
                {
                    SendMessage(hWnd, WmSyscommand, ScClose, 0);
                }
            }

            var helpMessage = i_Obj as HelpMessage;
            // Without a HelpMessage, tooltip mode is entered and no help file is looked up.
            if (helpMessage == null) HelpMode = ViewHelpModes.ViewHelpToolTips;
            else
            {
                HelpContext = helpMessage.HelpAssemblyName;
                HelpTitleText = helpMessage.Title;

                // The culture name selects the language folder. A name containing "en" is cut to
                // its two-letter code ("en-US" becomes "en"); other names stay whole ("de-DE").
                var culture = Thread.CurrentThread.CurrentUICulture.ToString();
                if (culture.Contains("en"))
                    culture = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
                // Help files are resolved relative to this assembly's folder.
                var location = Assembly.GetExecutingAssembly().Location;
                if (location == null)
                {
                    return;
                }

                var fileInfo = new FileInfo(location);
                var projectDirectory = fileInfo.Directory;
                if (projectDirectory == null)
                {
                    return;
                }

                // Default path is <assembly folder>\<culture>\<DefaultHelpFileName>, for example
                // ...\en\Help.chm.
                var hepFileName = Path.Combine(projectDirectory.ToString(), culture, DefaultHelpFileName);
                // An assembly name containing "Adapter" may have its own help at <assembly
                // folder>\Adapters\<name>\<culture>\<name>.chm or .htm. It is used only if that
                // file exists.
                if (!string.IsNullOrEmpty(HelpContext) && HelpContext.Contains("Adapter"))
                {
                    var adapterHelpFileName = Path.Combine(projectDirectory.ToString(), "Adapters", HelpContext, culture, HelpContext);
                    adapterHelpFileName += HelpType == ViewHelpType.ChmHelp ? ".chm" : ".htm";

                    if (File.Exists(adapterHelpFileName))
                    {
                        hepFileName = adapterHelpFileName;
                    }
                }

                // Only locally hosted HTML help with a provider gets a fallback file, taken from
                // the same culture folder.
                var alternativeFileName = HelpType == ViewHelpType.LocalHtmlHostedHelp && HelpProviderInfo != null
                    ? Path.Combine(projectDirectory.ToString(), culture, HelpProviderInfo.HtmlLocalFileAlternative) : null;
                hepFileName = FindHelpFile(HelpProviderName, hepFileName, alternativeFileName);
                // FindHelpFile has already reported the missing file, so here only the help mode
                // is reset.
                if (hepFileName == null)
                {
                    HelpMode = ViewHelpModes.None;
                    return;
                }

                // CHM opens an external viewer, so the in-app view goes to None; both HTML types
                // show the content panel.
                switch (HelpType)
                {
                    case ViewHelpType.ChmHelp:
                        HelpMode = ViewHelpModes.None;
                        var topic = helpMessage.Topic;
                        // The topic lookup wins over Keyword. An int value opens a topic ID and a
                        // string opens a topic path; values of other types fall through to
                        // Keyword, then to the table of contents.
                        if (!string.IsNullOrEmpty(topic) && TableContentOfTopics.ContainsKey(topic))
                        {
                            var helpTopic = TableContentOfTopics[topic];
                            switch (helpTopic)
                            {
                                case int i:
                                    System.Windows.Forms.Help.ShowHelp(null, hepFileName, HelpNavigator.TopicId, helpTopic.ToString());
                                    return;
                                case string s:
                                    System.Windows.Forms.Help.ShowHelp(null, hepFileName, HelpNavigator.Topic, helpTopic);
                                    return;
                            }
                        }

                        if (!string.IsNullOrEmpty(helpMessage.Keyword))
                        {
                            System.Windows.Forms.Help.ShowHelp(null, hepFileName, helpMessage.Keyword);
                            return;
                        }

                        System.Windows.Forms.Help.ShowHelp(null, hepFileName, HelpNavigator.TableOfContents, "");
                        break;
                    case ViewHelpType.HtmlHelp:
                        HelpMode = ViewHelpModes.ViewHelpContent;
                        HelpBodyText = helpMessage.Body;
                        HelpHtmlUrl = @"file:///" + hepFileName;
                        break;
                    case ViewHelpType.LocalHtmlHostedHelp:
                        HelpMode = ViewHelpModes.ViewHelpContent;
                        HelpBodyText = helpMessage.Body;
                        HelpHtmlUrl = @"file:///" + FindTopicPage(HelpProviderName, hepFileName, TableContentOfTopics, helpMessage.Topic);
                        break;
                }
            }
        }

        public override void Load()
        {
        }
        public override void UnLoad()
        {
        }

        /// <summary>
        /// Finds the help file: i_HelpFileName, else i_AlternativeFileName when given.
        /// When neither is there, reports the file (the alternative when given) as not found and returns null.
        /// </summary>
        public static string FindHelpFile(string i_HelpProvider, string i_HelpFileName, string i_AlternativeFileName)
        {
            // File.Exists returns false for null, so a null i_HelpFileName goes on to the
            // alternative.
            if (File.Exists(i_HelpFileName)) return i_HelpFileName;
            if (i_AlternativeFileName != null && File.Exists(i_AlternativeFileName)) return i_AlternativeFileName;

            // Reports the alternative when one was given, as it was the last path checked.
            HelpErrorHandler.Report(i_HelpProvider, new HelpFileError { ErrorType = FileErrorTypes.FileNotFound, HelpFileName = i_AlternativeFileName ?? i_HelpFileName });
            return null;
        }

        /// <summary>
        /// Finds the page of an HTML help topic: the page (with or without #anchor) that i_Topics gives for the topic key,
        /// beside the help file; the help file itself when no topic is asked. A topic that cannot be shown is reported,
        /// and the help file is shown instead.
        /// </summary>
        public static string FindTopicPage(string i_HelpProvider, string i_HelpFileName, Dictionary<string, object> i_Topics, string i_TopicKey)
        {
            // With no topic key, the help file itself is returned and no error is reported.
            if (string.IsNullOrEmpty(i_TopicKey)) return i_HelpFileName;

            // An unknown key falls back to the key text only so it can be reported; the existence
            // check below requires a table entry.
            var topic = i_Topics.TryGetValue(i_TopicKey, out var value) ? value.ToString() : i_TopicKey;
            var helpDirectory = Path.GetDirectoryName(i_HelpFileName) ?? string.Empty;
            // Only the part before '#' must exist beside the help file, and the anchor is kept.
            // For example, "page.htm#sec2" gives <help dir>\page.htm#sec2.
            if (value != null && File.Exists(Path.Combine(helpDirectory, topic.Split('#')[0]))) return Path.Combine(helpDirectory, topic);

            // For a missing entry or page, the error is reported and the help file's own page is
            // shown.
            HelpErrorHandler.Report(i_HelpProvider, new HelpTopicError { HelpFileName = i_HelpFileName, Topic = topic });
            return i_HelpFileName;
        }

        /// <summary>
        /// Makes the help provider that help is shown from
        /// </summary>
        public void MakeHelpProvider(string i_Name, IHelpProviderInfo i_Info)
        {
            HelpProviderName = i_Name;
            HelpProviderInfo = i_Info;
            // Overwrites HelpType and DefaultHelpFileName with the provider's values; i_Info is
            // dereferenced, so it must not be null.
            HelpType = i_Info.HelpType;
            DefaultHelpFileName = i_Info.HelpFileName;
        }

        /// <summary>
        /// Adds a topic
        /// </summary>
        public void AddTopic(string i_TopicKey, object i_Topic)
        {
            // Add throws on a duplicate key. After Loaded, this table is the one shared by all
            // HelpViews.
            TableContentOfTopics.Add(i_TopicKey, i_Topic);
        }

        /// <summary>
        /// Closes help
        /// </summary>
        public void CloseHelp()
        {
            HelpMode = ViewHelpModes.None;
        }

        #endregion
    }
}
