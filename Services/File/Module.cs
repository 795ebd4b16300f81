/*
 * Sets up snippet-file handling when the module is built: it registers the snippet and category
 * services and a "Categories" settings provider, then loads snippet folders from configuration
 * into _Folders. Load later publishes that same list globally through FoldersReady. If
 * construction fails before loading, _Folders may still be null when Load runs. Each stage reports
 * its own failures to the exception service with a distinct code.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

using LanraFen.Services.Interface;
using LanraFen.Infrastructure.Interface;

namespace LanraFen.Services.File
{
	public class Module : ModuleInit
	{
		private WorkItem _rootWorkItem;
		
		private List<Folder> _Folders;

		private IConfigurationService _ConfigurationService;
		private IExceptionService _ExceptionService;
		private IFileSnippetService _FileSnippetService;

		[InjectionConstructor]
		public Module([ServiceDependency]WorkItem rootWorkItem)
		{
			try
			{
				this._rootWorkItem = rootWorkItem;

				//Get services
				this.ConfigurationService = rootWorkItem.Services.Get<IConfigurationService>();
				this.ExceptionService = rootWorkItem.Services.Get<IExceptionService>();

				// AddNew creates each implementation and registers it under its interface, so
				// other code can later get it from the same work item.
				this.FileSnippetService = rootWorkItem.Services.AddNew<FileSnippetService, IFileSnippetService>();
				rootWorkItem.Services.AddNew<CategoryUtil, ICategoryUtil>();

				var settingsService = rootWorkItem.Services.Get<IAdvancedSettingsProviderService>();
				settingsService.RegisterProvider("Categories", rootWorkItem.Services.AddNew<Controls.CategoriesProvider>());

				this._InitializeSnippets();
			}
			catch (Exception ex)
			{
				// Codes 30000, 30001 and 30002 separate failures in the constructor, Load and the
				// warning dialog.
				this.ExceptionService.HandleException(ex, 30000);
			}
		}

		public IConfigurationService ConfigurationService
		{
			get { return _ConfigurationService; }
			set { _ConfigurationService = value; }
		}

		public IExceptionService ExceptionService
		{
			get { return _ExceptionService; }
			set { _ExceptionService = value; }
		}

		public IFileSnippetService FileSnippetService
		{
			get { return this._FileSnippetService; }
			set { this._FileSnippetService = value; }
		}

		[EventPublication("AddFoldersToTree", PublicationScope.Global)]
		public event EventHandler<EventArgs<List<Folder>>> FoldersReady;

		public override void Load()
		{
			try
			{
				// With no subscribers the folders are simply not published.
				if (this.FoldersReady != null)
				{
					this.FoldersReady(this, new EventArgs<List<Folder>>(this._Folders));
				}
				base.Load();
			}
			catch (Exception ex)
			{
				this.ExceptionService.HandleException(ex, 30001);
			}
		}
		
		private void _InitializeSnippets()
		{
			// A true result means loading raised warnings; the folders are assigned through the
			// out field either way.
			bool loadWarning = this.FileSnippetService.LoadSnippetsFromConfig(out this._Folders);
			if (loadWarning)
			{
				try
				{
					var warning = new FileProvider.Dialogs.WarningDialog();
					warning.ShowDialog();

					// The user's "hide warning" choice is copied into the configuration and saved,
					// and the dialog is disposed only after HideWarning has been read.
					var config = this.ConfigurationService.GetConfiguration();
					config.HideLoadWarnings = warning.HideWarning;
					warning.Dispose();
					this.ConfigurationService.SaveConfiguration(config);
				}
				catch (Exception ex)
				{
					this.ExceptionService.HandleException(ex, 30002);
				}
			}
		}
	}
}
