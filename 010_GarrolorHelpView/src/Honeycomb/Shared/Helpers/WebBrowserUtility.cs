/*
 * Attached property that lets XAML give a WebBrowser its page as a string: each change of
 * HtmlSource sets the browser's Source.
 */
using System.Windows;
using System.Windows.Controls;

namespace Honeycomb.Shared.Helpers
{
    public static class WebBrowserUtility
    {
        public static readonly DependencyProperty HtmlSourceProperty =
            DependencyProperty.RegisterAttached(
                "HtmlSource",
                typeof(string),
                typeof(WebBrowserUtility),
                new UIPropertyMetadata(null, HtmlSourcePropertyChanged));

        public static string GetHtmlSource(DependencyObject i_Obj)
        {
            return (string)i_Obj.GetValue(HtmlSourceProperty);
        }

        public static void SetHtmlSource(DependencyObject i_Obj, string i_Value)
        {
            i_Obj.SetValue(HtmlSourceProperty, i_Value);
        }

        public static void HtmlSourcePropertyChanged(DependencyObject i_O, DependencyPropertyChangedEventArgs i_E)
        {
            var webBrowser = i_O as WebBrowser;
            var htmlSource = i_E.NewValue as string;
            webBrowser.Source = !string.IsNullOrEmpty(htmlSource) ? new System.Uri(htmlSource) : null;
        }
    }
}
