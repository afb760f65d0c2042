using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Garrolor.Help.PopupControl
{
    /// <summary>
    /// Help tooltip: a popup beside its placement target that shows a help title and body
    /// </summary>
    public class HelpPopupControl : Popup
    {
        #region Private Variables

        private readonly Border _border = new Border { Padding = new Thickness(6) };
        private readonly TextBlock _title = new TextBlock { FontWeight = FontWeights.Bold, Foreground = Brushes.White };
        private readonly TextBlock _body = new TextBlock { TextWrapping = TextWrapping.Wrap, Foreground = Brushes.White };

        #endregion

        #region Constructor

        /// <summary>
        /// Default ctor
        /// </summary>
        public HelpPopupControl()
        {
            _border.Child = new StackPanel { Children = { _title, _body } };
            Child = _border;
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
        public string HelpAssemblyName { get; set; }

        /// <summary>
        /// Gets or sets the help title
        /// </summary>
        public string Title { get => _title.Text; set => _title.Text = value; }

        /// <summary>
        /// Gets or sets the help body
        /// </summary>
        public string Body { get => _body.Text; set => _body.Text = value; }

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
