// Namespaces that the program imports with nothing used from them; a namespace reaches another
// assembly only through a type it holds.

namespace Galvonia.NavigationBar.Interfaces
{
    internal static class NamespaceDoc
    {
    }
}

namespace Galvonia.NavigationBar.Structures
{
    internal static class NamespaceDoc
    {
    }
}
