using System.Collections.Generic;
using System.Linq;
using Beehive.Views.BackstageViews.BrowserView;

namespace Beehive.Enums
{
    /// <summary>
    /// The style a home element's browser shows its nodes in: a <see cref="BrowserViewStyle"/> by its number, or none.
    /// </summary>
    public class ViewStyle
    {
        private ViewStyle(int i_Style)
        {
            Style = i_Style;
        }

        /// <summary>
        /// The number of the style, as the settings keep it.
        /// </summary>
        public int Style { get; }

        /// <summary>
        /// No style chosen.
        /// </summary>
        public static ViewStyle NoneViewStyle { get; } = new ViewStyle(-1);

        /// <summary>
        /// The styles of <see cref="BrowserViewStyle"/>, in its order.
        /// </summary>
        public static List<ViewStyle> AvailableViewStyles { get; } = new[] { BrowserViewStyle.Tile, BrowserViewStyle.List, BrowserViewStyle.Card }.Select(i_X => new ViewStyle((int)i_X)).ToList();

        /// <summary>
        /// The style of the number; <see cref="NoneViewStyle"/> for a number no style has.
        /// </summary>
        public static ViewStyle FromInt(int i_Style)
        {
            return AvailableViewStyles.FirstOrDefault(i_X => i_X.Style == i_Style) ?? NoneViewStyle;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return ((BrowserViewStyle)Style).ToString();
        }
    }
}
