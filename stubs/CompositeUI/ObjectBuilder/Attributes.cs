// Stand-in for Microsoft.Practices.ObjectBuilder's attributes: written from LanraFen's calls.
using System;

namespace Microsoft.Practices.ObjectBuilder
{
    /// <summary>
    /// Marks the constructor the work item calls to build the class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor)]
    public sealed class InjectionConstructorAttribute : Attribute
    {
    }

    /// <summary>
    /// On a public settable property (or a constructor parameter): a new object of its type is
    /// built in the same work item and injected.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property)]
    public sealed class CreateNewAttribute : Attribute
    {
    }
}
