using Garrolor.Help.View.Enums;

namespace Garrolor.Help.View.Interfaces
{
    /// <summary>
    /// What a help provider shows help from (see <see cref="IHelpView.MakeHelpProvider"/>).
    /// </summary>
    public interface IHelpProviderInfo
    {
        /// <summary>
        /// Help type
        /// </summary>
        ViewHelpType HelpType { get; }

        /// <summary>
        /// Control that shows HTML help (WebBrowserControl, the help view's own browser, is the only one)
        /// </summary>
        HtmlHostType HostType { get; }

        /// <summary>
        /// Help file, in the culture folder beside the help view assembly
        /// </summary>
        string HelpFileName { get; }

        /// <summary>
        /// Local HTML file (in the culture folder) shown when HelpFileName is not there (LocalHtmlHostedHelp)
        /// </summary>
        string HtmlLocalFileAlternative { get; }

        /// <summary>
        /// Show HTML help in the help view's own browser (the only host the help view has)
        /// </summary>
        bool HtmlUseEmbeddedBrowser { get; }
    }
}
