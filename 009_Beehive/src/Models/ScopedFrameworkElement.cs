/*
 * View built on ViewBase that carries the IViewScope interface; it adds no code of its own.
 */
using Galvonia.Base;
using Honeycomb.Sdk.v1_0.Adapter.View.Security;

namespace Beehive.Models
{
    public class ScopedFrameworkElement : ViewBase, IViewScope
    {
        public ScopedFrameworkElement()
        {

        }
    }
}
