/*
 * Module entry point that, on load, creates one controlled work item under the root work item and
 * starts its controller, which registers every Snipplr feature.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using LanraFen.Services.Interface;
using LanraFen.Snipplr.Interface.Services;
using LanraFen.Infrastructure.Interface;

namespace LanraFen.Snipplr
{
     public class Module : ModuleInit
    {
        private WorkItem _rootWorkItem;

     [InjectionConstructor]
     public Module([ServiceDependency] WorkItem rootWorkItem)
     {
         this._rootWorkItem = rootWorkItem;
     }

     public override void Load()
     {
         base.Load();

         // there is only one instance of this controller
         ControlledWorkItem<ModuleController> workItem;

         // AddNew creates the child work item, but nothing is registered until Run is called on
         // its controller on the next line.
         workItem = this._rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>();
         workItem.Controller.Run();
     }
    }
}
