// Stand-in for Microsoft.Practices.CompositeUI.ServiceDependencyAttribute (Composite UI Application Block): written from LanraFen's calls.
using System;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// On a constructor parameter or a public settable property: injects the building work item
    /// (for a WorkItem type) or the service of that type, found up the parent chain. A missing
    /// service throws.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property)]
    public sealed class ServiceDependencyAttribute : Attribute
    {
    }
}
