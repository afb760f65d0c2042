// Namespaces that the program imports with nothing used from them; a namespace reaches another
// assembly only through a type it holds.

namespace Beehive.Activity.Wrappers
{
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
