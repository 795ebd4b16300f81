// Stand-in for Crownwood.DotNetMagic (Docking, Menus, MVC namespaces): LanraFen only imports these,
// so each holds one internal placeholder type to make the namespace exist.
namespace Crownwood.DotNetMagic.Docking
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Crownwood.DotNetMagic.Menus
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Crownwood.DotNetMagic.MVC
{
    internal static class NamespacePlaceholder
    {
    }
}
