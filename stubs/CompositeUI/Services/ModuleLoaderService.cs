// Stand-in for the Composite UI Application Block's module loading (profile catalog): written from LanraFen's calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Microsoft.Practices.CompositeUI.Services
{
    /// <summary>
    /// Loads the modules named in a profile catalog:
    /// <code>
    /// &lt;SolutionProfile&gt;
    ///   &lt;Modules&gt;
    ///     &lt;ModuleInfo Type="Namespace.Module" /&gt;
    ///   &lt;/Modules&gt;
    /// &lt;/SolutionProfile&gt;
    /// </code>
    /// Each Type (a ModuleInit class; a full name looked up in the loaded assemblies, or an
    /// assembly-qualified name) is built through the root work item in file order; then Load is
    /// called on each.
    /// </summary>
    public class ModuleLoaderService
    {
        /// <summary>
        /// Loads the modules of the catalog file; a missing file loads none. Returns the modules.
        /// </summary>
        public IList<ModuleInit> Load(WorkItem rootWorkItem, string catalogFile)
        {
            List<ModuleInit> modules = new List<ModuleInit>();
            if (!File.Exists(catalogFile))
            {
                return modules;
            }

            XmlDocument catalog = new XmlDocument();
            catalog.Load(catalogFile);
            foreach (XmlElement moduleInfo in catalog.GetElementsByTagName("ModuleInfo"))
            {
                Type moduleType = FindType(moduleInfo.GetAttribute("Type"));
                modules.Add((ModuleInit)rootWorkItem.Items.AddNew(moduleType, moduleType.FullName));
            }

            foreach (ModuleInit module in modules)
            {
                module.Load();
            }
            return modules;
        }

        private static Type FindType(string typeName)
        {
            Type type = Type.GetType(typeName);
            if (type != null)
            {
                return type;
            }

            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(typeName);
                if (type != null)
                {
                    return type;
                }
            }
            throw new TypeLoadException("The module type \"" + typeName + "\" named in the profile catalog was not found.");
        }
    }
}
