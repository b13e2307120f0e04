// Stand-in for the namespaces MahApps.Metro, MahApps.Metro.Behaviours and ControlzEx, which ALMENEX imports
// but uses nothing from; the packages are not served by the registry here.
namespace MahApps.Metro
{
    internal static class NamespaceMarker { }
}

namespace MahApps.Metro.Behaviours
{
    internal static class NamespaceMarker { }
}

namespace ControlzEx
{
    internal static class NamespaceMarker { }
}
