using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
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

        /// <summary>
        /// Runs the action and answers the message box it shows; returns the box's title.
        /// </summary>
        public static string Answer(DialogResult result, Action action)
        {
            string title = null;
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (box != null)
                {
                    timer.Stop();
                    title = box.Text;
                    box.DialogResult = result;
                }
            };
            timer.Start();
            action();
            timer.Dispose();
            return title;
        }
    }

    /// <summary>
    /// Keeps the handled errors instead of showing them.
    /// </summary>
    public class ErrorLog : IExceptionService
    {
        public List<string> Codes = new List<string>();

        public void HandleException(Exception ex, int code)
        {
            Codes.Add(code + ": " + ex);
        }

        public void LogError(Exception ex, int code, string message)
        {
            HandleException(ex, code);
        }
    }
}
