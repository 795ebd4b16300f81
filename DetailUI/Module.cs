using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using LanraFen.Infrastructure.Interface;
using System.Windows.Forms;


namespace LanraFen.DetailUI
{
    /// <summary>
    /// Starts the Snippet Explorer: it creates this module's work item and runs its controller,
    /// which registers the menus and toolbar sites the later modules add to. Setup failures end in
    /// an error dialog, not a thrown exception.
    /// </summary>
    public class Module : ModuleInit
    {
        private WorkItem _rootWorkItem;

        /// <summary>
        /// The root work item is injected by the container.
        /// </summary>
        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            _rootWorkItem = rootWorkItem;
        }

        /// <summary>
        /// Called by the module loader; this module must load before Services.File, whose load
        /// publishes AddFoldersToTree once.
        /// </summary>
        public override void Load()
        {
            if (_rootWorkItem == null)
            {
                MessageBox.Show("The Work Item is null", "Fatal Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                base.Load();

                // This module runs in its own work item, under the root.
                ControlledWorkItem<ModuleController> detailModule = _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>();
                detailModule.Controller.Run();
            }
            catch (Exception e)
            {
                string errorText = "Couldn't Load the Snippet Explorer " + e.Message;

                if (e.InnerException != null)
                    errorText = errorText + ", inner exception: " + e.InnerException.Message;

                MessageBox.Show(errorText, "Fatal Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
