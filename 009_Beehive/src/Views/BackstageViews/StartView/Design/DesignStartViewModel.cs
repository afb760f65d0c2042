            /*
             * Design-time subclass of StartViewModel that the designer can create without a
             * container, lookup command, navigation objects or adapters. It adds no members and
             * relies only on the base class's parameterless constructor.
             */
            using Beehive.Interfaces;
            using Beehive.Plugin.ExpressionShared.ServiceProxy;
            using Beehive.Views.BackstageViews.StartView.Commands;
            using Galvonia.Base;
            using Galvonia.Interfaces;
            using Galvonia.UniversalSettings;
            using Galvonia.UniversalSettings.Interfaces;
            using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
            using Honeycomb.Sdk.v1_0.Configuration;
            using Honeycomb.Sdk.v1_0.IO;
            using Microsoft.Practices.ObjectBuilder2;
            using Honeycomb.Sdk.v1_0;
            using Honeycomb.Sdk.v1_0.Adapter.View.Embedded;
            using Honeycomb.Sdk.v1_2.Adapter.Service;
            using Honeycomb.Sdk.v1_0.Adapter.Service;
            using Beehive.Services;
            using Beehive.Views.BackstageViews.StartView;
            using Beehive.Views.BackstageViews.LookupDetailsView;

            namespace Beehive.Views.BackstageViews.StartView.Design
            {
                public class DesignStartViewModel : StartViewModel
                {
                    /// <summary>
                    /// This implicitly runs the parameterless StartViewModel constructor, so no
                    /// commands, mediator registrations or home page items are set up.
                    /// </summary>
                    public DesignStartViewModel()
                    {
                        // design-time
                    }
                }
            }
