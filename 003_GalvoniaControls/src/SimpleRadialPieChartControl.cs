/*
 * Lays out a four-slice ring chart built from SimplePieChartPiece parts. It follows the same flow
 * as the callout version but has no callout settings. Value changes reach UpdateChart through
 * OnValueChange, which converts the values to percentages, caps the summed wedge angles at a full
 * turn, and chains the slices from 0. The pieces exist only after OnApplyTemplate finds them in
 * the template, so a one-time Loaded handler catches up on values set before then. The brush,
 * thickness and text properties are kept for styling and play no part in the layout math.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System;
using System.Runtime.Remoting;
using System.Windows.Media.Animation;
using Microsoft.Expression.Shapes;

namespace Galvonia.Controls
{
    #region Dependency Properties

    public class SimpleRadialPieChartControl : Control
    {
        /// <summary>
        /// All four stay null until the template is applied; the change callback and the Loaded
        /// handler check Value1Piece before drawing.
        /// </summary>
        protected SimplePieChartPiece Value1Piece, Value2Piece, Value3Piece, Value4Piece;

        /// <summary>
        /// These are set up once in the static constructor below, and each backs a wrapper property
        /// of the same name.
        /// </summary>
        public static readonly DependencyProperty Value1Property, Value1BrushProperty,
            Value2Property, Value2BrushProperty, Value3Property, Value3BrushProperty,
            Value4Property, Value4BrushProperty, DisableAnimationsProperty, AnimationStyleProperty,
            ArcThicknessProperty, CenterTextProperty;

        static SimpleRadialPieChartControl()
        {
            // The four values default to 0.0 and share OnValueChange, which WPF calls only when a
            // value really changes.
            Value1Property = DependencyProperty.Register("Value1", typeof(double), typeof(SimpleRadialPieChartControl),
                new UIPropertyMetadata(OnValueChange));
            Value1BrushProperty = DependencyProperty.Register("Value1Brush", typeof(Brush),
                typeof(SimpleRadialPieChartControl), new UIPropertyMetadata(null));

            Value2Property = DependencyProperty.Register("Value2", typeof(double), typeof(SimpleRadialPieChartControl),
                new UIPropertyMetadata(OnValueChange));
            Value2BrushProperty = DependencyProperty.Register("Value2Brush", typeof(Brush),
                typeof(SimpleRadialPieChartControl), new UIPropertyMetadata(null));

            Value3Property = DependencyProperty.Register("Value3", typeof(double), typeof(SimpleRadialPieChartControl),
                new UIPropertyMetadata(OnValueChange));
            Value3BrushProperty = DependencyProperty.Register("Value3Brush", typeof(Brush),
                typeof(SimpleRadialPieChartControl), new UIPropertyMetadata(null));

            Value4Property = DependencyProperty.Register("Value4", typeof(double), typeof(SimpleRadialPieChartControl),
                new UIPropertyMetadata(OnValueChange));
            Value4BrushProperty = DependencyProperty.Register("Value4Brush", typeof(Brush),
                typeof(SimpleRadialPieChartControl), new UIPropertyMetadata(null));

            DisableAnimationsProperty = DependencyProperty.Register("DisableAnimations", typeof(bool), typeof(SimpleRadialPieChartControl),
                                                                    new UIPropertyMetadata(false));

            AnimationStyleProperty = DependencyProperty.Register("AnimationStyle", typeof(string), typeof(SimpleRadialPieChartControl), new UIPropertyMetadata(null));
            ArcThicknessProperty = DependencyProperty.Register("ArcThickness", typeof(double), typeof(SimpleRadialPieChartControl), new UIPropertyMetadata(5.0));

            // CenterText defaults to an empty string, not null.
            CenterTextProperty = DependencyProperty.Register("CenterText", typeof(string), typeof(SimpleRadialPieChartControl), new UIPropertyMetadata(""));

            // Makes WPF resolve the default style, and so the template with the PART_ pieces, by
            // this type rather than by Control.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SimpleRadialPieChartControl),
                new FrameworkPropertyMetadata(typeof(SimpleRadialPieChartControl)));
        }

        [Category("Galvonia")]
        public double Value1
        {
            get { return (double)GetValue(Value1Property); }
            set { SetValue(Value1Property, value); }
        }
        public Brush Value1Brush
        {
            get { return (Brush)GetValue(Value1BrushProperty); }
            set { SetValue(Value1BrushProperty, value); }
        }

        [Category("Galvonia")]
        public double Value2
        {
            get { return (double)GetValue(Value2Property); }
            set { SetValue(Value2Property, value); }
        }
        public Brush Value2Brush
        {
            get { return (Brush)GetValue(Value2BrushProperty); }
            set { SetValue(Value2BrushProperty, value); }
        }

        [Category("Galvonia")]
        public double Value3
        {
            get { return (double)GetValue(Value3Property); }
            set { SetValue(Value3Property, value); }
        }
        public Brush Value3Brush
        {
            get { return (Brush)GetValue(Value3BrushProperty); }
            set { SetValue(Value3BrushProperty, value); }
        }

        [Category("Galvonia")]
        public double Value4
        {
            get { return (double)GetValue(Value4Property); }
            set { SetValue(Value4Property, value); }
        }
        public Brush Value4Brush
        {
            get { return (Brush)GetValue(Value4BrushProperty); }
            set { SetValue(Value4BrushProperty, value); }
        }
        [Category("Galvonia")]
        public bool DisableAnimations
        {
            get { return (bool)GetValue(DisableAnimationsProperty); }
            set { SetValue(DisableAnimationsProperty, value); }
        }

        [Category("Galvonia")]
        [Description("'Clockwise','Counter-Clockwise', or 'MiddleOut'")]
        public string AnimationStyle
        {
            get { return (string)GetValue(AnimationStyleProperty); }
            set { SetValue(AnimationStyleProperty, value); }
        }

        [Category("Galvonia")]
        public double ArcThickness
        {
            get { return (double)GetValue(ArcThicknessProperty); }
            set { SetValue(ArcThicknessProperty, value); }
        }

        [Category("Galvonia")]
        public string CenterText
        {
            get { return (string)GetValue(CenterTextProperty); }
            set { SetValue(CenterTextProperty, value); }
        }

        /// <summary>
        /// Returns without drawing until the template parts are found, so early changes are left
        /// for the Loaded handler.
        /// </summary>
        private static void OnValueChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var chart = d as SimpleRadialPieChartControl;
            if (chart == null) return;
            if (chart.Value1Piece == null) return;

            UpdateChart(chart);
        }

        /// <summary>
        /// Rebuilds all four slices from the current values every time; none of the earlier results
        /// are reused.
        /// </summary>
        private static void UpdateChart(SimpleRadialPieChartControl chart)
        {
            // Example: values 3, 1, 0 and 0 give a sum of 4 and piece Values of 75, 25, 0 and 0.
            var sum = chart.Value1 + chart.Value2 + chart.Value3 + chart.Value4;
            //if 0's get passed in, set everything to zero
            if (sum == 0)
            {
                // With a zero total there is nothing to divide by, so every slice is zeroed.
                chart.Value1Piece.Value = 0;
                chart.Value2Piece.Value = 0;
                chart.Value3Piece.Value = 0;
                chart.Value4Piece.Value = 0;
            } 
            else
            {
                // Each piece's Value is a percentage of the total, so these four add up to 100
                // within floating-point error.
                chart.Value1Piece.Value = (chart.Value1 / sum) * 100;
                chart.Value2Piece.Value = (chart.Value2 / sum) * 100;
                chart.Value3Piece.Value = (chart.Value3 / sum) * 100;
                chart.Value4Piece.Value = (chart.Value4 / sum) * 100;
            }
           
            // The shares are read after the Values above are assigned, and the code handles them
            // as degrees because their sum is compared with 360.
            double[] pieWedges = new double[]
                {
                    chart.Value1Piece.GetPieShare(),
                    chart.Value2Piece.GetPieShare(),
                    chart.Value3Piece.GetPieShare(),
                    chart.Value4Piece.GetPieShare()
                };


            //double rounding error
            sum = pieWedges.Sum();
            // Overshoots of up to 0.1 are tolerated. A total under 360 is left as it is.
            if (sum > 360.1)
            {
                // Removes the full amount over 360, not just the amount over the threshold.
                double roundingError = sum - 360;

                double maxValue = 0;
                int maxValueIndex = -1;

                // Picks the largest wedge, keeping the earliest one on a tie. A total above 360.1
                // guarantees that some wedge is positive, so the index never stays -1 here.
                for (int i = 0; i < pieWedges.Length; i++)
                {
                    if (pieWedges[i] > maxValue)
                    {
                        maxValue = pieWedges[i];
                        maxValueIndex = i;
                    }
                }

                // Example: wedges 180.2, 180.2, 0 and 0 sum to 360.4. The 0.4 excess comes off
                // index 0, leaving 179.8 so that the total is 360.
                pieWedges[maxValueIndex] = pieWedges[maxValueIndex] - roundingError;

                // SegmentAngle is assigned only when a correction was made. Without one, each
                // piece keeps its own angle.
                chart.Value1Piece.SegmentAngle = pieWedges[0];
                chart.Value2Piece.SegmentAngle = pieWedges[1];
                chart.Value3Piece.SegmentAngle = pieWedges[2];
                chart.Value4Piece.SegmentAngle = pieWedges[3];
            }


            // Slices are chained, with each one starting where the previous one ends, so this
            // order must not change.
            chart.Value1Piece.UpdatePiecePosition(0);
            chart.Value2Piece.UpdatePiecePosition(chart.Value1Piece.EndAngle);
            chart.Value3Piece.UpdatePiecePosition(chart.Value2Piece.EndAngle);
            chart.Value4Piece.UpdatePiecePosition(chart.Value3Piece.EndAngle);
        }

        /// <summary>
        /// Subscribes to Loaded at initialization so that a chart whose values were set early is
        /// still drawn once it loads.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            Loaded += OnRoutedEventHandler;
            base.OnInitialized(e);
        }
        
        /// <summary>
        /// Runs UpdateChart once the pieces exist and then detaches itself. While Value1Piece is
        /// null, it stays attached for later Loaded events.
        /// </summary>
        private void OnRoutedEventHandler(object sender, RoutedEventArgs args)
        {
            if (Value1Piece != null)
            {
                UpdateChart(this);
                Loaded -= OnRoutedEventHandler;
            }
        }
        
        public override void OnApplyTemplate()
        {
            try
            {
                // The cast throws if a named part is another type. FindName gives null for an
                // absent part, which leaves that field null.
                Value1Piece = (SimplePieChartPiece)Template.FindName("PART_Value1_Piece", this);
                Value2Piece = (SimplePieChartPiece)Template.FindName("PART_Value2_Piece", this);
                Value3Piece = (SimplePieChartPiece)Template.FindName("PART_Value3_Piece", this);
                Value4Piece = (SimplePieChartPiece)Template.FindName("PART_Value4_Piece", this);
            }

            catch (Exception ex)
            {
                // A failed lookup or cast, or a null Template, switches animations off and logs
                // the exception to the console. Fields assigned before the exception keep their
                // pieces.
                this.DisableAnimations = true;
                Console.WriteLine(ex);
            }

            base.OnApplyTemplate();
        }
    }

    #endregion
}
