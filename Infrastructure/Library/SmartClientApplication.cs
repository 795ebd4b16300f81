using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.WinForms;
using LanraFen.Services;
using LanraFen.Services.Interface;

namespace LanraFen.Infrastructure.Library
{
    /// <summary>
    /// The LanraFen shell application: a FormShellApplication that shows a splash screen from
    /// before the shell is created, while the modules load, until the shell starts running.
    /// </summary>
    public abstract class SmartClientApplication<TWorkItem, TShell, TSplash> : FormShellApplication<TWorkItem, TShell>
        where TWorkItem : WorkItem, new()
        where TShell : Form
        where TSplash : Form, new()
    {
        #region Fields

        private TSplash _Splash;

        #endregion

        #region Methods

        /// <summary>
        /// Registers the root services that no module registers: settings, error reporting,
        /// global hotkeys, the settings pages and zip archives.
        /// </summary>
        protected override void AddServices()
        {
            base.AddServices();
            RootWorkItem.Services.Add<IConfigurationService>(new ConfigurationService());
            RootWorkItem.Services.Add<IExceptionService>(new ExceptionService());
            RootWorkItem.Services.Add<IHotKeyService>(new HotKeyService());
            RootWorkItem.Services.Add<IAdvancedSettingsProviderService>(new AdvancedSettingsProviderService());
            RootWorkItem.Services.Add<IZipService>(new ZipService());
        }

        /// <summary>
        /// Shows the splash screen; it stays up while the shell is created and the modules load.
        /// </summary>
        protected override void BeforeShellCreated()
        {
            base.BeforeShellCreated();
            _Splash = new TSplash();
            _Splash.Show();
            _Splash.Update();
        }

        /// <summary>
        /// Closes the splash screen, then runs the shell.
        /// </summary>
        protected override void Start()
        {
            _Splash.Close();
            _Splash.Dispose();
            base.Start();
        }

        #endregion
    }
}
