/*
 * Trigger action that asks for context help on its target element. Five dependency properties,
 * settable or bindable in XAML, are copied into a HelpMessage when the trigger fires. The message
 * goes to whatever IHelpView the Galvonia IoC container resolves; HelpView forwards it to its
 * HelpViewModel, which picks the help file, the page and the topic.
 */
using System.Windows;
using System.Windows.Interactivity;

using Garrolor.Help.View.Interfaces;
using Garrolor.Help.View.Models;

namespace Garrolor.Help.View.Behaviors
{
    public class ToolTipOpenHelpBehavior : TargetedTriggerAction<FrameworkElement>
    {
        #region Dependency Objects

        /// <summary>
        /// Every property defaults to the empty string, so unset values reach the view model as ""
        /// rather than null; an empty Topic, for example, makes FindTopicPage return the help file
        /// itself.
        /// </summary>
        public static readonly DependencyProperty HelpTitleProperty =
            DependencyProperty.Register("HelpTitle", typeof(string),
                typeof(ToolTipOpenHelpBehavior), new UIPropertyMetadata(""));

        public string HelpTitle
        {
            get => (string)GetValue(HelpTitleProperty);
            set => SetValue(HelpTitleProperty, value);
        }

        public static readonly DependencyProperty HelpBodyProperty =
            DependencyProperty.Register("HelpBody", typeof(string),
                typeof(ToolTipOpenHelpBehavior), new UIPropertyMetadata(""));

        public string HelpBody
        {
            get => (string)GetValue(HelpBodyProperty);
            set => SetValue(HelpBodyProperty, value);
        }

        /// <summary>
        /// Becomes the view model's HelpContext; a name containing "Adapter" makes it try an
        /// adapter-specific help file first.
        /// </summary>
        public static readonly DependencyProperty HelpAssemblyNameProperty =
            DependencyProperty.Register("HelpAssemblyName", typeof(string),
                typeof(ToolTipOpenHelpBehavior), new UIPropertyMetadata(""));

        public string HelpAssemblyName
        {
            get => (string)GetValue(HelpAssemblyNameProperty);
            set => SetValue(HelpAssemblyNameProperty, value);
        }

        /// <summary>
        /// Used only for CHM help, and only when Topic gave no entry in the topic table.
        /// </summary>
        public static readonly DependencyProperty HelpKeywordProperty =
            DependencyProperty.Register("HelpKeyword", typeof(string),
                typeof(ToolTipOpenHelpBehavior), new UIPropertyMetadata(""));

        public string HelpKeyword
        {
            get => (string)GetValue(HelpKeywordProperty);
            set => SetValue(HelpKeywordProperty, value);
        }

        public static readonly DependencyProperty TopicProperty =
            DependencyProperty.Register("Topic", typeof(string),
                typeof(ToolTipOpenHelpBehavior), new UIPropertyMetadata(""));

        public string Topic
        {
            get => (string)GetValue(TopicProperty);
            set => SetValue(TopicProperty, value);
        }
        #endregion

        #region Public Methods

        protected override void Invoke(object i_Parameter)
        {
            // When the container yields no IHelpView, the null-conditional call does nothing and
            // the trigger has no effect.
            Galvonia.IoC.Current.Container.GetInstance<IHelpView>()?.ShowHelp(new HelpMessage
            {
                Title = HelpTitle,
                Body = HelpBody,
                TargetObject = Target,
                HelpAssemblyName = HelpAssemblyName,
                Keyword = HelpKeyword,
                Topic = Topic
            });
        }

        #endregion
    }
}
