/*
 * Lists the help formats a help view can display.
 */
namespace Garrolor.Help.View.Enums
{
    public enum ViewHelpType { ChmHelp, HtmlHelp, LocalHtmlHostedHelp }
}
