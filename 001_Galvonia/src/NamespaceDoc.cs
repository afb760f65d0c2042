// Namespaces that the program imports with nothing used from them; a namespace reaches another
// assembly only through a type it holds.

namespace Galvonia.Behaviors.Messaging
{
    internal static class NamespaceDoc
    {
    }
}

namespace Galvonia.Commands.Interfaces
{
    internal static class NamespaceDoc
    {
    }
}

namespace Galvonia.Converter
{
    internal static class NamespaceDoc
    {
    }
}

namespace Galvonia.Events.Developer.Logging
{
    internal static class NamespaceDoc
    {
    }
}

namespace Galvonia.Icon
{
    internal static class NamespaceDoc
    {
    }
}

namespace Galvonia.Interfaces.Utilities
{
    internal static class NamespaceDoc
    {
    }
}

namespace Galvonia.Messaging
{
    internal static class NamespaceDoc
    {
    }
}

namespace Galvonia.Messaging.Interfaces
{
    internal static class NamespaceDoc
    {
    }
}

namespace Galvonia.Messenger
{
    internal static class NamespaceDoc
    {
    }
}

namespace Galvonia.Services.Interfaces
{
    internal static class NamespaceDoc
    {
    }
}

namespace Galvonia.UniversalSettings.Interfaces
{
    internal static class NamespaceDoc
    {
    }
}
