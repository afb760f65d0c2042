using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Interactivity;
using System.Windows.Media;

using Garrolor.Help.View.Behaviors;

namespace Garrolor.Help.PopupControl
{
    /// <summary>
    /// Help tooltip: a popup on its placement target (at its top-left corner, moved by the offsets) that shows
    /// a help title and body; the title links to the help topic (ToolTipOpenHelpBehavior)
    /// </summary>
    public class HelpPopupControl : Popup
    {
        #region Dependency Objects

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(HelpPopupControl), new PropertyMetadata(null, OnTitleChanged));

        public static readonly DependencyProperty BodyProperty =
            DependencyProperty.Register("Body", typeof(string), typeof(HelpPopupControl), new PropertyMetadata(null));

        public static readonly DependencyProperty HelpAssemblyNameProperty =
            DependencyProperty.Register("HelpAssemblyName", typeof(string), typeof(HelpPopupControl), new PropertyMetadata(null));

        public static readonly DependencyProperty TopicProperty =
            DependencyProperty.Register("Topic", typeof(string), typeof(HelpPopupControl), new PropertyMetadata(null));

        #endregion

        #region Private Variables

        private readonly Border _border = new Border { Padding = new Thickness(6), Visibility = Visibility.Collapsed };

        #endregion

        #region Constructor

        /// <summary>
        /// Default ctor
        /// </summary>
        public HelpPopupControl()
        {
            var title = new Run();
            title.SetBinding(Run.TextProperty, new Binding("Title") { Source = this, Mode = BindingMode.OneWay });
            var link = new Hyperlink(title) { Foreground = Brushes.White };
            var body = new TextBlock { TextWrapping = TextWrapping.Wrap, Foreground = Brushes.White };
            body.SetBinding(TextBlock.TextProperty, new Binding("Body") { Source = this });

            var openHelp = new ToolTipOpenHelpBehavior();
            BindingOperations.SetBinding(openHelp, ToolTipOpenHelpBehavior.HelpTitleProperty, new Binding("Title") { Source = this });
            BindingOperations.SetBinding(openHelp, ToolTipOpenHelpBehavior.HelpBodyProperty, new Binding("Body") { Source = this });
            BindingOperations.SetBinding(openHelp, ToolTipOpenHelpBehavior.HelpAssemblyNameProperty, new Binding("HelpAssemblyName") { Source = this });
            BindingOperations.SetBinding(openHelp, ToolTipOpenHelpBehavior.TopicProperty, new Binding("Topic") { Source = this });
            Interaction.GetTriggers(link).Add(new System.Windows.Interactivity.EventTrigger("Click") { Actions = { openHelp } });

            _border.Child = new StackPanel { Children = { new TextBlock(link) { FontWeight = FontWeights.Bold }, body } };
            Child = _border;
            Placement = PlacementMode.Relative;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// A popup without a help title (a screen that has no help) shows nothing
        /// </summary>
        private static void OnTitleChanged(DependencyObject i_Popup, DependencyPropertyChangedEventArgs i_E)
        {
            ((HelpPopupControl)i_Popup)._border.Visibility = string.IsNullOrEmpty((string)i_E.NewValue) ? Visibility.Collapsed : Visibility.Visible;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets whether only one popup of the same help (title and body) opens
        /// </summary>
        public bool AllowOnlyOne { get; set; }

        /// <summary>
        /// Gets or sets the name of the assembly whose help this is
        /// </summary>
        public string HelpAssemblyName { get => (string)GetValue(HelpAssemblyNameProperty); set => SetValue(HelpAssemblyNameProperty, value); }

        /// <summary>
        /// Gets or sets the help title
        /// </summary>
        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }

        /// <summary>
        /// Gets or sets the help body
        /// </summary>
        public string Body { get => (string)GetValue(BodyProperty); set => SetValue(BodyProperty, value); }

        /// <summary>
        /// Gets or sets the key of the help topic that the title links to (a key of the help view's topics)
        /// </summary>
        public string Topic { get => (string)GetValue(TopicProperty); set => SetValue(TopicProperty, value); }

        /// <summary>
        /// Gets or sets the background of the popup
        /// </summary>
        public Brush Background { get => _border.Background; set => _border.Background = value; }

        /// <summary>
        /// Gets or sets the horizontal offset from the placement target
        /// </summary>
        public double OffsetHorizontal { get => HorizontalOffset; set => HorizontalOffset = value; }

        /// <summary>
        /// Gets or sets the vertical offset from the placement target
        /// </summary>
        public double OffsetVertical { get => VerticalOffset; set => VerticalOffset = value; }

        #endregion
    }
}
