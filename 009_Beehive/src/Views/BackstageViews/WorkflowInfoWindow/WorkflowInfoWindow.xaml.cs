/*
 * Window showing detail views for the item selected in a navigation service. The view model's
 * container constructor stores the container and service and creates an empty DetailsViews
 * collection. Load clears that collection and, only when the service has a selected item, walks
 * the container's embedded views registered under the details view id. Each one whose content is a
 * ViewBase is switched to the Content state. Entries with a Button are skipped, and the rest go
 * through AddValid together with SelectNode.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Beehive.Extensions;
using Beehive.Interfaces;
using Galvonia.Base;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Service.Events;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Honeycomb.Sdk.v1_0.Adapter.View;
using Honeycomb.Sdk.v1_0.Adapter.View.Embedded;
using Microsoft.Practices.ObjectBuilder2;
using States = Galvonia.Interfaces.Enums.States;

namespace Beehive.Views.BackstageViews.WorkflowInfoWindow
{
    /// <summary>
    /// Interaction logic for WorkflowInfoWindow.xaml
    /// </summary>
    public partial class WorkflowInfoWindow : WindowViewBase
    {
        public WorkflowInfoWindow() : base(false)
        {
            InitializeComponent();
        }

        protected override Type GetViewModelType()
        {
            return typeof(WorkflowInfoWindowViewModel);
        }
    }

    public class WorkflowInfoWindowViewModel : DynamicStatusViewModelBase
    {
        readonly IHoneycombContainer m_Container;

        public INavigationService FileService { get; set; }

        public ObservableCollection<IEmbeddedContentView> DetailsViews
        {
            get { return Get<ObservableCollection<IEmbeddedContentView>>("DetailsViews"); }
            set { Set(value, "DetailsViews", sendChange: true); }
        }

        public INode SelectNode { get; set; }

        public WorkflowInfoWindowViewModel(IHoneycombContainer i_Container, INavigationService i_FileService)
        {
            m_Container = i_Container;
            FileService = i_FileService;

            // Created once here and only cleared in Load, so the same instance is kept; the
            // parameterless constructor leaves it null.
            DetailsViews = new ObservableCollection<IEmbeddedContentView>();
        }

        public WorkflowInfoWindowViewModel()
        {

        }

        public override void Load()
        {
            DetailsViews.Clear();

            // With no selection, the collection stays empty after the clear above.
            if (FileService.SelectedItem != null)
            {
                m_Container.GetEmbeddedContentViewsOfId(EmbeddedContainerViewIds.DetailsView)
                    .ForEach(i_Y =>
                    {
                        var view = i_Y.Content as ViewBase;
                        // The state switch happens before the Button check, so even entries later
                        // skipped get their content set to Content.
                        if (view != null && view.State != States.Content)
                        {
                            view.State = States.Content;
                        }

                        // Returning here ends only this lambda call, so the loop moves on to the
                        // next entry.
                        if (i_Y.Button != null) return;

                        DetailsViews.AddValid(i_Y, SelectNode);
                    });
            }    
        }

        public override void UnLoad()
        {

        }
    }
}
