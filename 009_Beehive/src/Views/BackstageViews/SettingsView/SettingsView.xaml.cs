/*
 * Pairs a settings view with a view model that collects option pages. On Load, the view model
 * builds a new collection that starts with a general options page in the Content state. It then
 * appends every IOptionsView the container yields, switching each one that is a ViewBase to
 * Content as well.
 */
using System;
using System.Collections.ObjectModel;
using System.Dynamic;
using Beehive.Core;
using Beehive.Extensions;
using Beehive.Views.BackstageViews.GeneralOptionsView;
using Galvonia.Base;
using Galvonia.Services;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Honeycomb.Sdk.v1_0.Adapter.View;
using Honeycomb.Sdk.v1_0.Adapter.View.Embedded;
using States = Galvonia.Interfaces.Enums.States;

namespace Beehive.Views.BackstageViews.SettingsView
{
    /// <summary>
    /// Interaction logic for SettingsView.xaml
    /// </summary>
    public partial class SettingsView : ViewBase
    {
        public SettingsView()
        {
            InitializeComponent();
        }

        protected override Type GetViewModelType()
        {
            return typeof(SettingsViewModel);
        }
    }

    public class SettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Only the container constructor sets this, and Load calls ForEach on it, so Load needs an
        /// instance built through that constructor.
        /// </summary>
        readonly IHoneycombContainer m_Container;

        public ObservableCollection<IOptionsView> OptionsViews
        {
            get { return Get<ObservableCollection<IOptionsView>>("OptionsViews"); }
            set { Set(value, "OptionsViews", sendChange:true); }
        }

        public SettingsViewModel(IHoneycombContainer i_Container)
        {
            m_Container = i_Container;
        }

        public SettingsViewModel()
        {
            
        }

        public override void Load()
        {
            var generalOptionsView = new GeneralOptionsView.GeneralOptionsView
            {
                State = States.Content,
            };
            // A fresh collection replaces any earlier one, so calling Load twice doesn't duplicate
            // pages, and the general page always comes first.
            OptionsViews = new ObservableCollection<IOptionsView>{generalOptionsView};

            m_Container.ForEach<IOptionsView>(i_Y =>
            {
                OptionsViews.Add(i_Y);
                // Items that aren't ViewBase are still added but keep whatever state they had.
                var view = i_Y as ViewBase;
                if (view != null)
                    view.State = States.Content;
            });
        }

        public override void UnLoad()
        {

        }
    }
}
