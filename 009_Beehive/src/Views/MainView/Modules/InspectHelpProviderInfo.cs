/*
 * Builds the settings for an HTML help host when it is constructed. The build branch picks the
 * documentation host, the UI culture picks an optional language segment, and the executing
 * assembly's major and minor version pick the help bundle path.
 */
using System;
using System.Threading;
using Beehive.Core;
using Garrolor.Help.View.Enums;
using Garrolor.Help.View.Interfaces ;

using System.Reflection;
using Beehive.Models;

namespace Beehive.Views.MainView.Modules
{
    public class InspectHelpProviderInfo : IHelpProviderInfo
    {
        #region Properties

        const string GarrolorDocsInspectUrl = "docs.example/documentationcenter";
        const string GarrolorDocsInspectDevUrl = "dev.docs.example/documentationcenter";

        public ViewHelpType HelpType { get; set; }
        public HtmlHostType HostType { get; set; }
        public string HelpFileName { get; set; }
        public string HtmlLocalFileAlternative { get; set; }
        public bool HtmlUseEmbeddedBrowser { get; set; }

        /// <summary>
        /// Field initializers run before the constructor body, so Branch is ready when its Type is
        /// read below.
        /// </summary>
        public BuildBranch Branch = new BuildBranch();

        #region Constructors

        public InspectHelpProviderInfo()
        {
            Version v = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

            string lang = System.Threading.Thread.CurrentThread.CurrentUICulture.ToString().Contains("en")
                ? System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName
                : string.Empty;

            string garrolorDocsInspectUrl = string.Empty;

            // Master and Feature map to the dev host and Release maps to the public one. Any other
            // value keeps the empty string, so the path starts with a slash, for example
            // "/bundle/inspect-4.2-help/page/".
            switch (Branch.Type)
            {
                case "Master":
                case "Feature":
                garrolorDocsInspectUrl = GarrolorDocsInspectDevUrl;
                break;
                case "Release":
                garrolorDocsInspectUrl = GarrolorDocsInspectUrl;
                break;
                default:
                 break;
            }

            HelpType = ViewHelpType.LocalHtmlHostedHelp;
            HostType = HtmlHostType.WebBrowserControl;
            var subUrl = string.Empty;

            var sLang = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
            // This is a substring test, so any culture name containing "en" gets no language
            // segment; with version 4.2 the result is "{host}/bundle/inspect-4.2-help/page/".
            if (sLang.Contains("en"))
            {
                HelpFileName = string.Format("{0}/bundle/inspect-{1}.{2}-help/page/", garrolorDocsInspectUrl, v.Major, v.Minor);
            }
            else
            {
                // Four names get fixed segments, and every other culture falls back to its
                // TextInfo culture name; for example "de-DE" gives
                // "{host}/de-DE/bundle/inspect-4.2-help/page/".
                switch (sLang)
                {
                    case "pt":
                    subUrl = "pt-PT";
                    break;
                    case "sv":
                    subUrl = "sv-SW";
                    break;
                    case "zh-Hans":
                    subUrl = "zh-CH";
                    break;
                    case "zh-Hant":
                    subUrl = "zh-HA";
                    break;
                    default:
                    subUrl = System.Threading.Thread.CurrentThread.CurrentUICulture.TextInfo.CultureName ?? "";
                    break;
                }
                HelpFileName = string.Format("{0}/{1}/bundle/inspect-{2}.{3}-help/page/", garrolorDocsInspectUrl, subUrl, v.Major, v.Minor);
            }

            HtmlLocalFileAlternative = "HTML\\index.htm";
            HtmlUseEmbeddedBrowser = true;
        }
        #endregion
        #endregion
    }
}
