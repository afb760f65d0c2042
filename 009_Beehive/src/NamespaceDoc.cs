// Namespaces that the program imports with nothing used from them; a namespace reaches another
// assembly only through a type it holds.

namespace Beehive.Activity.Wrappers
{
    /// <summary>
    /// Each block declares one empty internal static class named NamespaceDoc; it has no members or
    /// instances and, being internal, adds nothing to the assembly's public surface.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace Beehive.Interfaces.ViewModel
{
    internal static class NamespaceDoc
    {
    }
}

namespace Beehive.Models.Repos
{
    internal static class NamespaceDoc
    {
    }
}

namespace Beehive.Views.Enums
{
    internal static class NamespaceDoc
    {
    }
}

namespace Beehive.Base
{
    internal static class NamespaceDoc
    {
    }
}

namespace Beehive.BackstageViewModels.BackstageOptionsSettings
{
    /// <summary>
    /// The same class name can repeat because each NamespaceDoc sits in a different namespace, so
    /// their full names never collide.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace Beehive.Common
{
    internal static class NamespaceDoc
    {
    }
}

namespace Beehive.Common.Contracts
{
    internal static class NamespaceDoc
    {
    }
}

namespace Beehive.Plugin.ExpressionShared.ServiceProxy
{
    /// <summary>
    /// A using directive for a namespace that nothing declares fails to compile, so deleting a
    /// block breaks any file still importing it, unless another type declares that namespace.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace Beehive.Services.NavigationBar
{
    internal static class NamespaceDoc
    {
    }
}

namespace Beehive.Services.Telemetry
{
    internal static class NamespaceDoc
    {
    }
}

namespace Beehive.ViewModels.BackstageViewModels
{
    internal static class NamespaceDoc
    {
    }
}

namespace Beehive.ViewModels.Dialogs
{
    internal static class NamespaceDoc
    {
    }
}

namespace Beehive.Views.BackstageViews.DetailsView.Commands.Base
{
    internal static class NamespaceDoc
    {
    }
}

namespace Beehive.Views.Controls.StatusBarControl
{
    internal static class NamespaceDoc
    {
    }
}

namespace Beehive.Collections.Importer
{
    internal static class NamespaceDoc
    {
    }
}

namespace Beehive.Plugins
{
    internal static class NamespaceDoc
    {
    }
}

namespace Beehive.Views.DiagnosticsView
{
    internal static class NamespaceDoc
    {
    }
}

namespace Beehive.Views.OptionsView
{
    internal static class NamespaceDoc
    {
    }
}

namespace Inspect.AuditTrail.Interfaces
{
    /// <summary>
    /// This namespace lies outside the Beehive root but is handled the same way: one empty class
    /// makes it exist.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
