// Stand-in for Microsoft.Practices.CompositeUI.WinForms.FormShellApplication (Composite UI Application Block): written from LanraFen's calls.
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.CompositeUI.UIElements;

namespace Microsoft.Practices.CompositeUI.WinForms
{
    /// <summary>
    /// Starts a CAB application whose shell is a form. Run: creates the root work item, registers
    /// the IUIElementAdapterFactoryCatalog service with the default ToolStrip factory, calls
    /// AddServices, BeforeShellCreated, creates the shell through the root work item (injection,
    /// events, command handlers), calls AfterShellCreated, loads the modules of
    /// ProfileCatalog.xml beside the executable, then Start (Application.Run on the shell).
    /// </summary>
    public abstract class FormShellApplication<TWorkItem, TShell>
        where TWorkItem : WorkItem, new()
        where TShell : Form
    {
        /// <summary>
        /// The module list read from the application's base directory.
        /// </summary>
        public const string ProfileCatalogFile = "ProfileCatalog.xml";

        private TWorkItem _RootWorkItem;
        private TShell _Shell;

        #region Properties

        public TWorkItem RootWorkItem
        {
            get { return _RootWorkItem; }
        }

        public TShell Shell
        {
            get { return _Shell; }
        }

        #endregion

        #region Methods

        public void Run()
        {
            // Subscribers marked ThreadOption.UserInterface are marshalled to this thread.
            if (!(SynchronizationContext.Current is WindowsFormsSynchronizationContext))
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            }

            _RootWorkItem = new TWorkItem();
            _RootWorkItem.EventTopics.CaptureUserInterfaceContext();
            _RootWorkItem.Initialize();

            UIElementAdapterFactoryCatalog catalog = new UIElementAdapterFactoryCatalog();
            catalog.RegisterFactory(new ToolStripUIAdapterFactory());
            _RootWorkItem.Services.Add<IUIElementAdapterFactoryCatalog>(catalog);

            AddServices();
            BeforeShellCreated();

            _Shell = _RootWorkItem.Items.AddNew<TShell>("Shell");
            AfterShellCreated();

            new ModuleLoaderService().Load(_RootWorkItem,
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProfileCatalogFile));

            Start();
        }

        /// <summary>
        /// Registers the application's root services (before the shell is created).
        /// </summary>
        protected virtual void AddServices()
        {
        }

        protected virtual void BeforeShellCreated()
        {
        }

        /// <summary>
        /// Called once the shell exists, before the modules load.
        /// </summary>
        protected virtual void AfterShellCreated()
        {
        }

        /// <summary>
        /// Runs the message loop on the shell.
        /// </summary>
        protected virtual void Start()
        {
            Application.Run(Shell);
        }

        #endregion
    }
}
