using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Galvonia.Controls
{
    /// <summary>
    /// A pie chart piece with a callout: a line out from the middle of its arc to its share in percent, shown
    /// always or while the mouse is over the piece.
    /// </summary>
    public class PieChartPiece : SimplePieChartPiece
    {
        public static readonly DependencyProperty CalloutLineBrushProperty = DependencyProperty.Register("CalloutLineBrush",
            typeof(Brush), typeof(PieChartPiece), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty AlwaysShowCalloutProperty = DependencyProperty.Register("AlwaysShowCallout",
            typeof(bool), typeof(PieChartPiece), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// The brush of the callout line.
        /// </summary>
        public Brush CalloutLineBrush
        {
            get { return (Brush)GetValue(CalloutLineBrushProperty); }
            set { SetValue(CalloutLineBrushProperty, value); }
        }

        /// <summary>
        /// Whether the callout is shown always, or only while the mouse is over the piece.
        /// </summary>
        public bool AlwaysShowCallout
        {
            get { return (bool)GetValue(AlwaysShowCalloutProperty); }
            set { SetValue(AlwaysShowCalloutProperty, value); }
        }

        protected override void OnRender(DrawingContext i_drawingContext)
        {
            base.OnRender(i_drawingContext);
            if (EndAngle <= StartAngle || !(AlwaysShowCallout || IsMouseOver))
            {
                return;
            }

            double radians = (StartAngle + EndAngle) / 2 * Math.PI / 180;
            var direction = new Vector(Math.Sin(radians), -Math.Cos(radians));
            var center = new Point(RenderSize.Width / 2, RenderSize.Height / 2);
            Point lineStart = center + new Vector(direction.X * center.X, direction.Y * center.Y);
            Point lineEnd = lineStart + direction * 10;
            i_drawingContext.DrawLine(new Pen(CalloutLineBrush, 1), lineStart, lineEnd);

            var text = new FormattedText(Value.ToString("0") + "%", CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface(SystemFonts.MessageFontFamily.Source), SystemFonts.MessageFontSize, Fill,
                VisualTreeHelper.GetDpi(this).PixelsPerDip);
            i_drawingContext.DrawText(text, new Point(direction.X < 0 ? lineEnd.X - text.Width : lineEnd.X, lineEnd.Y - text.Height / 2));
        }

        protected override void OnMouseEnter(MouseEventArgs i_e)
        {
            base.OnMouseEnter(i_e);
            InvalidateVisual();
        }

        protected override void OnMouseLeave(MouseEventArgs i_e)
        {
            base.OnMouseLeave(i_e);
            InvalidateVisual();
        }
    }
}
