using Microsoft.Practices.CompositeUI;
using LanraFen.Services;
using LanraFen.Services.Interface;

namespace LanraFen.Tests
{
    /// <summary>
    /// A root work item with the root services SmartClientApplication.AddServices registers.
    /// Dispose the IHotKeyService when done.
    /// </summary>
    public static class TestRoot
    {
        public static WorkItem Create()
        {
            WorkItem root = new WorkItem();
            root.Services.Add<IConfigurationService>(new ConfigurationService());
            root.Services.Add<IExceptionService>(new ExceptionService());
            root.Services.Add<IHotKeyService>(new HotKeyService());
            root.Services.Add<IAdvancedSettingsProviderService>(new AdvancedSettingsProviderService());
            root.Services.Add<IZipService>(new ZipService());
            return root;
        }
    }
}
