using System;
using System.Collections.Generic;
using System.IO;
using Galvonia.UnityBootstrap;
using Garrolor.Help.View.Enums;
using Garrolor.Help.View.Errors;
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
        private readonly string _helpFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        private readonly IHelpErrorHandler _errorHandler;
        private readonly List<Tuple<object, IHelpError>> _errors = new List<Tuple<object, IHelpError>>();

        public HelpViewTests()
        {
            var container = new UnityContainer();
            Bootstrap.RegisterUnityTypes(container, new List<Type> { typeof(IHelpErrorHandler), typeof(HelpErrorHandler) });
            _errorHandler = container.Resolve<IHelpErrorHandler>();
            _errorHandler.OnHelpError += OnHelpError;
        }

        public void Dispose()
        {
            _errorHandler.OnHelpError -= OnHelpError;
            Directory.Delete(_helpFolder, true);
        }

        private void OnHelpError(object i_Sender, IHelpError i_Error) => _errors.Add(Tuple.Create(i_Sender, i_Error));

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
            var hosted = Path.Combine(_helpFolder, "docs.example/documentationcenter/bundle/inspect-1.2-help/page/");
            var missing = Path.Combine(_helpFolder, "missing.htm");

            Assert.Equal(helpFile, HelpViewModel.FindHelpFile("Default", helpFile, alternative));
            Assert.Equal(alternative, HelpViewModel.FindHelpFile("Default", hosted, alternative));
            Assert.Empty(_errors);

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
            HelpFile("The_Home_Screen.htm");
            var topics = new Dictionary<string, object>
            {
                { "Help_Home_Detect_Part", "The_Home_Screen.htm#Detect_Part" },
                { "Help_Welcome", "index.htm#Welcome.htm" },
                { "Help_About", "The_About_Screen.htm" }
            };

            Assert.Equal(helpFile, HelpViewModel.FindTopicPage("Default", helpFile, topics, null));
            Assert.Equal(Path.Combine(_helpFolder, "The_Home_Screen.htm#Detect_Part"), HelpViewModel.FindTopicPage("Default", helpFile, topics, "Help_Home_Detect_Part"));
            Assert.Equal(helpFile + "#Welcome.htm", HelpViewModel.FindTopicPage("Default", helpFile, topics, "Help_Welcome"));
            Assert.Empty(_errors);

            Assert.Equal(helpFile, HelpViewModel.FindTopicPage("Default", helpFile, topics, "Help_About"));
            Assert.Equal(helpFile, HelpViewModel.FindTopicPage("Default", helpFile, topics, "Help_Unknown"));
            Assert.Equal(new[] { "The_About_Screen.htm", "Help_Unknown" }, _errors.ConvertAll(i_E => ((IHelpTopicError)i_E.Item2).Topic));
            Assert.All(_errors, i_E => Assert.Equal(helpFile, ((IHelpTopicError)i_E.Item2).HelpFileName));
        }
    }
}
