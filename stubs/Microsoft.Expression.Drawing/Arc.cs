// Stand-in for Microsoft.Expression.Drawing (Expression Blend SDK), which no package registry serves.
// Only what this tree calls: the Arc shape with its start and end angles and its thickness.
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Microsoft.Expression.Shapes
{
    /// <summary>
    /// A ring segment that fills the shape's bounds: from StartAngle to EndAngle (degrees, clockwise from the
    /// top), ArcThickness wide.
    /// </summary>
    public class Arc : Shape
    {
        public static readonly DependencyProperty StartAngleProperty = RegisterDouble("StartAngle");
        public static readonly DependencyProperty EndAngleProperty = RegisterDouble("EndAngle");
        public static readonly DependencyProperty ArcThicknessProperty = RegisterDouble("ArcThickness");

        /// <summary>
        /// The angle the arc starts at, in degrees clockwise from the top.
        /// </summary>
        public double StartAngle
        {
            get { return (double)GetValue(StartAngleProperty); }
            set { SetValue(StartAngleProperty, value); }
        }

        /// <summary>
        /// The angle the arc ends at, in degrees clockwise from the top.
        /// </summary>
        public double EndAngle
        {
            get { return (double)GetValue(EndAngleProperty); }
            set { SetValue(EndAngleProperty, value); }
        }

        /// <summary>
        /// The width of the ring, in pixels.
        /// </summary>
        public double ArcThickness
        {
            get { return (double)GetValue(ArcThicknessProperty); }
            set { SetValue(ArcThicknessProperty, value); }
        }

        private static DependencyProperty RegisterDouble(string i_name)
        {
            return DependencyProperty.Register(i_name, typeof(double), typeof(Arc),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                double sweep = Math.Min(Math.Abs(EndAngle - StartAngle), 359.999);
                if (sweep == 0 || RenderSize.Width == 0 || RenderSize.Height == 0)
                {
                    return Geometry.Empty;
                }

                double from = Math.Min(StartAngle, EndAngle);
                var outer = new Size(RenderSize.Width / 2, RenderSize.Height / 2);
                var inner = new Size(Math.Max(outer.Width - ArcThickness, 0), Math.Max(outer.Height - ArcThickness, 0));
                bool isLarge = sweep > 180;
                var figure = new PathFigure { StartPoint = PointAt(outer, from), IsClosed = true };
                figure.Segments.Add(new ArcSegment(PointAt(outer, from + sweep), outer, 0, isLarge, SweepDirection.Clockwise, true));
                figure.Segments.Add(new LineSegment(PointAt(inner, from + sweep), true));
                figure.Segments.Add(new ArcSegment(PointAt(inner, from), inner, 0, isLarge, SweepDirection.Counterclockwise, true));
                return new PathGeometry(new[] { figure });
            }
        }

        /// <summary>
        /// The point at the given angle on the ellipse with the given radii around the centre of the shape.
        /// </summary>
        private Point PointAt(Size i_radius, double i_angle)
        {
            double radians = i_angle * Math.PI / 180;
            return new Point(RenderSize.Width / 2 + i_radius.Width * Math.Sin(radians),
                RenderSize.Height / 2 - i_radius.Height * Math.Cos(radians));
        }

        protected override Size MeasureOverride(Size i_constraint)
        {
            return new Size(0, 0);
        }

        protected override Size ArrangeOverride(Size i_finalSize)
        {
            return i_finalSize;
        }

        protected override void OnRender(DrawingContext i_drawingContext)
        {
            i_drawingContext.DrawGeometry(Fill, Stroke == null ? null : new Pen(Stroke, StrokeThickness), DefiningGeometry);
        }
    }
}
