namespace Garrolor.Help.View.Views.HelpView
{
    public enum ViewHelpType { ChmHelp, HtmlHelp }
}
