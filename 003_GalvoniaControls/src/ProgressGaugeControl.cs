using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System;
using System.Windows.Media.Animation;
using Microsoft.Expression.Shapes;

namespace Galvonia.Controls
{
    #region Dependency Properties

    public class ProgressGaugeControl : Control
    {
        protected Arc Arc;

        public static readonly DependencyProperty PercentageProperty, DisableAnimationsProperty, PercentageEndAngleProperty,
            GaugeColorBrushProperty, ArcThicknessProperty;
    
        static ProgressGaugeControl()
        {
            PercentageProperty = DependencyProperty.Register("Percentage", typeof(int), typeof(ProgressGaugeControl), new UIPropertyMetadata(OnPercentageChange));
            DisableAnimationsProperty = DependencyProperty.Register("DisableAnimations", typeof(bool), typeof(ProgressGaugeControl), new UIPropertyMetadata(false));
            PercentageEndAngleProperty = DependencyProperty.Register("PercentageEndAngle", typeof(double), typeof(ProgressGaugeControl), new UIPropertyMetadata(0.0));
            GaugeColorBrushProperty = DependencyProperty.Register("GaugeColorBrush", typeof(Brush), typeof(ProgressGaugeControl), new UIPropertyMetadata(null));
            ArcThicknessProperty = DependencyProperty.Register("ArcThickness", typeof(double), typeof(ProgressGaugeControl), new UIPropertyMetadata(5.0));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(ProgressGaugeControl),
                new FrameworkPropertyMetadata(typeof(ProgressGaugeControl)));
        }

        [Category("Galvonia")]
        [Description("Set to a percentage between 0 and 100")]
        public int Percentage
        {
            get { return (int)GetValue(PercentageProperty); }
            set { SetValue(PercentageProperty, value); }
        }

        private static void OnPercentageChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var progressGaugeControl = d as ProgressGaugeControl;
            if (progressGaugeControl == null) return;
            if (progressGaugeControl.Percentage < 0)
                progressGaugeControl.Percentage = 0;
            if (progressGaugeControl.Percentage > 100)
                progressGaugeControl.Percentage = 100;
            progressGaugeControl.PercentageEndAngle = progressGaugeControl.Percentage*3.6;

            if (progressGaugeControl.Arc == null) return;
            if (progressGaugeControl.DisableAnimations == false)
                AnimatePercentageChange(progressGaugeControl.Arc, progressGaugeControl.PercentageEndAngle);
            else
                progressGaugeControl.Arc.EndAngle = progressGaugeControl.PercentageEndAngle;
        }

        [Category("Galvonia")]
        public bool DisableAnimations
        {
            get { return (bool)GetValue(DisableAnimationsProperty); }
            set { SetValue(DisableAnimationsProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            try
            {
                Arc = (Arc) Template.FindName("PART_ChartForeground", this);

                if (Arc != null)
                {
                    if (DisableAnimations == false)
                        AnimatePercentageChange(Arc, Percentage*3.6);
                    else
                        Arc.EndAngle = Percentage*3.6;
                }
            }
            catch (Exception ex)
            {
                this.DisableAnimations = true;
                Console.WriteLine(ex);
            }

            base.OnApplyTemplate();
        }


        private static void AnimatePercentageChange(Arc arc, double target)
        {
            var animation = new DoubleAnimation
            {
                From = 0,
                To = target,
                EasingFunction = new CubicEase
                {
                    EasingMode = EasingMode.EaseOut
                }
            };

            arc.BeginAnimation(Arc.EndAngleProperty, animation);
        }

        [Category("Galvonia")]
        [Description("This is a calculated value that comes from the Percentage value. DO NOT EDIT")]
        public double PercentageEndAngle
        {
            get { return (double)GetValue(PercentageEndAngleProperty); }
            set { SetValue(PercentageEndAngleProperty, value); }
        }
        
        [Category("Galvonia")]
        public Brush GaugeColorBrush
        {
            get { return (Brush)GetValue(GaugeColorBrushProperty); }
            set { SetValue(GaugeColorBrushProperty, value); }
        }

        [Category("Galvonia")]
        public double ArcThickness
        {
            get { return (double)GetValue(ArcThicknessProperty); }
            set { SetValue(ArcThicknessProperty, value); }
        }
    }

    #endregion
}
