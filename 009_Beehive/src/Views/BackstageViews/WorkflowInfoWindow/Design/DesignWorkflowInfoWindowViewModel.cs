/*
 * Subclass of WorkflowInfoWindowViewModel that adds nothing and chains to the parameterless base
 * constructor.
 */
namespace Beehive.Views.BackstageViews.WorkflowInfoWindow.Design
{
    public class DesignWorkflowInfoWindowViewModel : WorkflowInfoWindowViewModel
    {
        public DesignWorkflowInfoWindowViewModel()
        {
            
        }
    }
}
