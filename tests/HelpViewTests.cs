/*
 * Tests of how the help view finds its help file and topic page, plus checks on the XAML of the
 * program's views. xUnit makes a new instance for each test. The instance's constructor creates a
 * fresh temp folder of help files and resolves the error handler from a container filled the way
 * the bootstrapper registers it. The handler's OnHelpError events are collected in _errors, so a
 * test can check which lookups reported errors, with what sender and details. Two tests read XAML
 * found by walking up from the output folder to the solution: the main view's help-mode triggers,
 * and the screens' help popups, whose topics are checked against the table that HelpTopicAliases
 * fills.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Beehive.Services;
using Galvonia.UnityBootstrap;
using Garrolor.Help.View.Behaviors;
using Garrolor.Help.View.Enums;
using Garrolor.Help.View.Errors;
using Garrolor.Help.View.Interfaces;
using Garrolor.Help.View.Views.HelpView;
using Unity;
using Xunit;

namespace Inspect.Tests
{
    /// <summary>
    /// Finding the help file and topic. HelpViewModel.ShowHelp (culture folder, adapter help) takes a HelpMessage,
    /// whose TargetObject is a FrameworkElement, and the view model's constructor starts the WPF command binding:
    /// neither runs under Mono, so these go through the finders ShowHelp calls, with the error handler as the
    /// program's [Unity] scan registers it.
    /// </summary>
    public class HelpViewTests : IDisposable
    {
        /// <summary>
        /// Unique per test instance, created as the field initializes and deleted with its contents
        /// in Dispose.
        /// </summary>
        private readonly string _helpFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        private readonly IHelpErrorHandler _errorHandler;
        private readonly List<Tuple<object, IHelpError>> _errors = new List<Tuple<object, IHelpError>>();

        public HelpViewTests()
        {
            var container = new UnityContainer();
            // Registers just these two types; the errors raised by the static finders reach this
            // handler's event, as the tests' checks on _errors show.
            Bootstrap.RegisterUnityTypes(container, new List<Type> { typeof(IHelpErrorHandler), typeof(HelpErrorHandler) });
            _errorHandler = container.Resolve<IHelpErrorHandler>();
            _errorHandler.OnHelpError += OnHelpError;
        }

        public void Dispose()
        {
            // Detached so that errors from later tests are not added to this instance's list.
            _errorHandler.OnHelpError -= OnHelpError;
            Directory.Delete(_helpFolder, true);
        }

        /// <summary>
        /// Keeps each sender with its error, in order of arrival.
        /// </summary>
        private void OnHelpError(object i_Sender, IHelpError i_Error) => _errors.Add(Tuple.Create(i_Sender, i_Error));

        /// <summary>
        /// Writes a minimal page into the test folder and returns its full path.
        /// </summary>
        private string HelpFile(string i_Name)
        {
            var path = Path.Combine(_helpFolder, i_Name);
            File.WriteAllText(path, "<html/>");
            return path;
        }

        [Fact]
        public void FindHelpFile_TakesTheFile_ElseTheLocalAlternative_ElseReportsTheMissingFile()
        {
            var helpFile = HelpFile("Inspect.htm");
            var alternative = HelpFile("index.htm");
            // Never written to disk, so the finder passes over it to the alternative.
            var hosted = Path.Combine(_helpFolder, "docs.example/documentationcenter/bundle/inspect-1.2-help/page/");
            var missing = Path.Combine(_helpFolder, "missing.htm");

            // The help file exists, so it is returned as given and no error is raised.
            Assert.Equal(helpFile, HelpViewModel.FindHelpFile("Default", helpFile, alternative));
            Assert.Equal(alternative, HelpViewModel.FindHelpFile("Default", hosted, alternative));
            Assert.Empty(_errors);

            // Neither path exists: the result is null and one FileNotFound error is raised, with
            // the first argument as sender, naming the alternative's path.
            Assert.Null(HelpViewModel.FindHelpFile("Default", hosted, missing));
            var error = Assert.IsAssignableFrom<IHelpFileError>(Assert.Single(_errors).Item2);
            Assert.Equal("Default", _errors[0].Item1);
            Assert.Equal(FileErrorTypes.FileNotFound, error.ErrorType);
            Assert.Equal(missing, error.HelpFileName);
        }

        [Fact]
        public void FindTopicPage_ShowsTheTopicBesideTheHelpFile_AndReportsATopicItCannotShow()
        {
            var helpFile = HelpFile("index.htm");
            // The home topic's page exists beside index.htm; The_About_Screen.htm is never
            // written.
            HelpFile("The_Home_Screen.htm");
            var topics = new Dictionary<string, object>
            {
                { "Help_Home_Detect_Part", "The_Home_Screen.htm#Detect_Part" },
                { "Help_Welcome", "index.htm#Welcome.htm" },
                { "Help_About", "The_About_Screen.htm" }
            };

            // No topic asked for: the help file itself, with no error.
            Assert.Equal(helpFile, HelpViewModel.FindTopicPage("Default", helpFile, topics, null));
            // The topic's page is joined to the help file's folder, keeping the fragment after
            // '#'.
            Assert.Equal(Path.Combine(_helpFolder, "The_Home_Screen.htm#Detect_Part"), HelpViewModel.FindTopicPage("Default", helpFile, topics, "Help_Home_Detect_Part"));
            // A topic inside index.htm gives the help file's path plus the fragment.
            Assert.Equal(helpFile + "#Welcome.htm", HelpViewModel.FindTopicPage("Default", helpFile, topics, "Help_Welcome"));
            Assert.Empty(_errors);

            // A topic whose page is missing and an unknown key both fall back to the help file,
            // and each raises a topic error naming the help file: the first names the page, the
            // second the key.
            Assert.Equal(helpFile, HelpViewModel.FindTopicPage("Default", helpFile, topics, "Help_About"));
            Assert.Equal(helpFile, HelpViewModel.FindTopicPage("Default", helpFile, topics, "Help_Unknown"));
            Assert.Equal(new[] { "The_About_Screen.htm", "Help_Unknown" }, _errors.ConvertAll(i_E => ((IHelpTopicError)i_E.Item2).Topic));
            Assert.All(_errors, i_E => Assert.Equal(helpFile, ((IHelpTopicError)i_E.Item2).HelpFileName));
        }

        /// <summary>
        /// Help mode: the main window opens the help popups when the help view turns to its tooltips and closes them in
        /// its other modes (the triggers on the help view in MainView.xaml; the behaviours and popups are WPF).
        /// </summary>
        [Fact]
        public void HelpMode_TheMainWindowOpensThePopupsInTooltipMode_AndClosesThemInTheOthers()
        {
            // Maps each HelpMode trigger's Value to the name of its one child element, the
            // behaviour it applies; ToDictionary throws if two triggers share a value.
            var triggers = XDocument.Load(Path.Combine(ViewsFolder(), "MainView", "MainView.xaml")).Descendants()
                .Where(i_E => i_E.Name.LocalName == "DataTrigger" && (string)i_E.Attribute("Binding") == "{Binding HelpMode}")
                .ToDictionary(i_E => (string)i_E.Attribute("Value"), i_E => i_E.Elements().Single().Name.LocalName);

            // Every help mode has exactly one trigger, and there are no others.
            Assert.Equal(Enum.GetNames(typeof(HelpViewModel.ViewHelpModes)).OrderBy(i_X => i_X), triggers.Keys.OrderBy(i_X => i_X));
            // Only the tooltip mode shows the popups; every other mode hides them.
            Assert.All(triggers, i_T => Assert.Equal(i_T.Key == nameof(HelpViewModel.ViewHelpModes.ViewHelpToolTips)
                ? nameof(ToolTipShowAllBehavior) : nameof(ToolTipHideAllBehavior), i_T.Value));
        }

        /// <summary>
        /// The screens' help popups (top menu, login, recent) link their titles to topics that HelpTopicAliases gives the
        /// help view, and each topic opens its page in the shipped help.
        /// </summary>
        [Fact]
        public void HelpPopups_TheirTopicLinksOpenTheShippedPages()
        {
            var topics = new HelpTopics();
            // The constructor adds its topics to the table through the IHelpView calls; the object
            // itself is not kept.
            new HelpTopicAliases(topics);
            // The English index page in the output folder's HTML help.
            var helpFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "en", "HTML", "index.htm");
            // Popups with a literal Topic (not a binding starting with "{"), keyed by the resource
            // name in their Title; a second popup with the same title key makes ToDictionary
            // throw.
            var popups = Directory.GetFiles(ViewsFolder(), "*.xaml", SearchOption.AllDirectories).SelectMany(i_F => XDocument.Load(i_F).Descendants())
                .Where(i_E => i_E.Name.LocalName == "HelpPopupControl" && !((string)i_E.Attribute("Topic")).StartsWith("{"))
                .ToDictionary(i_E => Regex.Match((string)i_E.Attribute("Title"), @"Resources\.(Help_Title_\w+)\}").Groups[1].Value, i_E => (string)i_E.Attribute("Topic"));

            // Exactly these three screens have such popups.
            Assert.Equal(new[] { "Help_Title_Login", "Help_Title_RecentScreen", "Help_Title_TopMenu" }, popups.Keys.OrderBy(i_X => i_X));
            // Each topic resolves to its page beside index.htm; a topic that HelpTopicAliases
            // never added makes the indexer throw.
            Assert.All(popups.Values, i_T => Assert.Equal(Path.Combine(Path.GetDirectoryName(helpFile), (string)topics[i_T]), HelpViewModel.FindTopicPage("Default", helpFile, topics, i_T)));
            Assert.Empty(_errors);
        }

        private static string ViewsFolder()
        {
            var folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(folder, "Inspect.sln"))) folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            return Path.Combine(folder, "009_Beehive", "src", "Views");
        }

        /// <summary>
        /// The help view's table of topics, as HelpTopicAliases fills it (HelpView itself is WPF).
        /// </summary>
        private class HelpTopics : Dictionary<string, object>, IHelpView
        {
            /// <summary>
            /// The IHelpView members other than the two adders do nothing here.
            /// </summary>
            public Action<bool> OnVisibilityChanged { get; set; }

            public void ShowMainPage() { }

            public void ShowHelp(object i_Object = null) { }

            public void AddHelpTopic(string i_TopicKey, object i_Topic) => Add(i_TopicKey, i_Topic);

            /// <summary>
            /// Stored as "file#topic", the same form as the "index.htm#Welcome.htm" entry in the
            /// topic test.
            /// </summary>
            public void AddContextHelpTopic(string i_HelpProvider, string i_HelpFileName, string i_TopicKey, string i_Topic) => Add(i_TopicKey, i_HelpFileName + "#" + i_Topic);

            public void MakeHelpProvider(string i_Name, IHelpProviderInfo i_Info) { }

            public void CloseHelp(bool i_CloseContent) { }
        }
    }
}
