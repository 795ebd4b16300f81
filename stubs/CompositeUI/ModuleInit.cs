// Stand-in for Microsoft.Practices.CompositeUI.ModuleInit (Composite UI Application Block): written from LanraFen's calls.
namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// Base of a module's entry class. The module loader builds it through the root work item,
    /// then calls Load on each.
    /// </summary>
    public class ModuleInit
    {
        public virtual void Load()
        {
        }
    }
}
