/*
 * Starts the module inside the Composite UI Application Block. The injected root WorkItem is kept,
 * and Load creates a child ControlledWorkItem whose ModuleController is then run. Failures are
 * shown in a modal error box rather than rethrown.
 */
using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using LanraFen.Infrastructure.Interface;
using System.Windows.Forms;


namespace LanraFen.Commands
{
    public class Module : ModuleInit
    {
        /// <summary>
        /// Root work item supplied by injection; Load returns early when it is null.
        /// </summary>
        private WorkItem _rootWorkItem;

        /// <summary>
        /// ObjectBuilder uses this constructor and resolves the root WorkItem as a service
        /// dependency.
        /// </summary>
        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            // Hold a reference to the rootWorkItem
            _rootWorkItem = rootWorkItem;
        }

        /// <summary>
        /// LanraFen Load
        /// Called Automatically upon Initialization since Module is derived from ModuleInit
        /// </summary>
        public override void Load()
        {
            //Make sure we dont' have a null work item
            if (_rootWorkItem == null)
            {
                MessageBox.Show("The Work Item is null", "Fatal Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Returning here means no child work item or controller is created.
                return;
            }

            // Load the base class
            try
            {
                // A failure here is only reported, and loading still goes on to create the
                // controller.
                base.Load();
            }
            catch (Exception e)
            {
                string errorText = "Couldn't Load the Base " + e.Message;

                // Appends the inner message, for example "Couldn't Load the Base X, inner
                // exception: Y".
                if (e.InnerException != null)
                    errorText = errorText + ", inner exception: " + e.InnerException.Message;

                MessageBox.Show(errorText, "Fatal Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            try
            {
                //This Module runs in its own workspace
                ControlledWorkItem<ModuleController> CIConnectModule = _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>();
                if (CIConnectModule == null)
                {
                    MessageBox.Show("The Controlled Work Item is null", "Fatal Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Without a controller on the child, a ModuleController is built as a root service
                // and run instead.
                if (CIConnectModule.Controller == null)
                {
                    try
                    {
                        ModuleController LocalController = _rootWorkItem.Services.AddNew<ModuleController>();
                        LocalController.Run();
                        // Returning skips the child work item's controller, so only one controller
                        // is run.
                        return;
                    }
                    catch (Exception e)
                    {
                        string errorText = "Couldn't Build Up" + e.Message;

                        if (e.InnerException != null)
                            errorText = errorText + ", inner exception: " + e.InnerException.Message;

                        MessageBox.Show(errorText, "Fatal Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                // Usual path: runs the controller that the child ControlledWorkItem created.
                CIConnectModule.Controller.Run();
            }
            catch (Exception e)
            {
                // Covers errors from creating the child work item and from running its controller.
                string errorText = "Couldn't Load the Controller " + e.Message;

                if (e.InnerException != null)
                    errorText = errorText + ", inner exception: " + e.InnerException.Message;

                MessageBox.Show(errorText, "Fatal Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
