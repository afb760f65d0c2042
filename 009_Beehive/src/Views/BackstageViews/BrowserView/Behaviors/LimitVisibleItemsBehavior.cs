/*
 * Computes how many fixed-width items fit across the attached element and writes that count to a
 * NavigationService as its CollectionLimit. UpdateCount is hooked to SizeChanged from OnAttached
 * until OnDetaching, and it also runs whenever LimitingEnabled changes, so the limit follows both
 * resizes and toggling. Changing ItemWidth or NavigationService alone does not recompute it.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;
using Beehive.Services;

namespace Beehive.Views.BackstageViews.BrowserView.Behaviors
{
    public class LimitVisibleItemsBehavior : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty NavigationServiceProperty = DependencyProperty.Register(nameof(NavigationService), typeof(NavigationService), typeof(LimitVisibleItemsBehavior), new UIPropertyMetadata(null));
        public NavigationService NavigationService
        {
            get { return (NavigationService)GetValue(NavigationServiceProperty); }
            set { SetValue(NavigationServiceProperty, value); }
        }
        public static readonly DependencyProperty ItemWidthProperty = DependencyProperty.Register(nameof(ItemWidth), typeof(double), typeof(LimitVisibleItemsBehavior), new UIPropertyMetadata(0d));
        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }
        public static readonly DependencyProperty LimitingEnabledProperty = DependencyProperty.Register(nameof(LimitingEnabled), typeof(bool), typeof(LimitVisibleItemsBehavior), new UIPropertyMetadata(LimitingEnabledChanged));
        public bool LimitingEnabled
        {
            get { return (bool)GetValue(LimitingEnabledProperty); }
            set { SetValue(LimitingEnabledProperty, value); }
        }

        /// <summary>
        /// Calls UpdateCount with null arguments, which it never reads, so toggling the flag takes
        /// effect at once instead of waiting for the next resize.
        /// </summary>
        private static void LimitingEnabledChanged(DependencyObject i_D, DependencyPropertyChangedEventArgs i_E)
        {
            if (i_D is LimitVisibleItemsBehavior liv)
                liv.UpdateCount(null, null);
        }
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.SizeChanged += UpdateCount;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.SizeChanged -= UpdateCount;
        }

        /// <summary>
        /// Does nothing until NavigationService is bound. With limiting on, the result is the whole
        /// number of items that fit: a width of 530 and an ItemWidth of 100 give Floor(5.3) = 5.
        /// With limiting off, -1 is written instead.
        /// </summary>
        private void UpdateCount(object i_Sender, SizeChangedEventArgs i_E)
        {
            if (NavigationService == null)
                return;
            var width = AssociatedObject.ActualWidth;
            NavigationService.CollectionLimit = LimitingEnabled ? (int)Math.Floor(width / ItemWidth) : -1;
        }
    }
}
