using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;

#pragma warning disable 1591

namespace Beehive.Views.BackstageViews.SelectRoutineWindow.Design
{
    /// <summary>
    /// Design-time data; adds nothing beyond the base view model's constructor.
    /// </summary>
    public class DesignSelectRoutineWindowViewModel : SelectRoutineWindowViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DesignSelectRoutineWindowViewModel"/> class.
        /// </summary>
        public DesignSelectRoutineWindowViewModel()
        {
        }
    }
}

#pragma warning restore 1591
