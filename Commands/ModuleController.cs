/*
 * Adds snippet and folder context menu items and File menu items to the shell, ties each one to a
 * command, and switches those commands on or off as selection events arrive. Run has to be called
 * first: it fetches the exception and configuration services, loads the configuration, creates the
 * queue service, registers the advanced-settings providers, and then builds the menus. The
 * "SnippetSelected" and "FolderSelected" subscribers record the current snippet and folder, and
 * the command handlers act on whatever was recorded last. Moving a snippet swaps its order and its
 * neighbour links with the adjacent snippet and saves both. Deleting a folder asks the user first.
 * Template export writes one file per snippet, walking the folder tree depth-first.
 */
using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;

using System.Windows.Forms;
using System.Diagnostics;
using System.Text.RegularExpressions;

using System.IO;
using LanraFen.Infrastructure.Interface;
using LanraFen.Services.Interface;

namespace LanraFen.Commands
{
	public class ModuleController : WorkItemController
	{
		/// <summary>
		/// Set by SelectedSnippetChanged and read by the copy, URL, move and properties handlers.
		/// It stays null until the first snippet selection, so handlers that dereference it fail
		/// into their own catch block before then.
		/// </summary>
		private Snippet _SelectedSnippet = null;
		/// <summary>
		/// Set by SelectedFolderChanged. DeleteFolderHandler sets it back to null, so the folder
		/// handlers see null until the next folder selection.
		/// </summary>
		private Folder _SelectedFolder = null;
		private IConfigurationService _ConfigurationService = null;
		private IExceptionService _ExceptionService = null;
		/// <summary>
		/// Configuration snapshot loaded once in Run. Template export reads
		/// RootFolderDefaultLocation, ExportExtension and ExportTemplate from it. The delete and
		/// queue handlers fetch the configuration again from the service instead.
		/// </summary>
		private SnipItConfig config = null;
		private Commands.Services.IQueueService _QueueService = null;
		/// <summary>
		/// The queue preview window, created on first use by FolderQueueHandler and recreated once
		/// it has been disposed.
		/// </summary>
		private Commands.Services.QueuePreview preview = null;
		#region Properties

		public Snippet SelectedSnippet
		{
			get { return _SelectedSnippet; }
			set { _SelectedSnippet = value; }
		}

		public Folder SelectedFolder
		{
			get { return _SelectedFolder; }
			set { _SelectedFolder = value; }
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

		public SnipItConfig Config
		{
			get { return config; }
			set { config = value; }
		}

		public Commands.Services.IQueueService QueueService
		{
			get { return _QueueService; }
			set { _QueueService = value; }
		}

		#endregion
		#region Methods
		/// <summary>
		/// Overridden. Called when the module is being loaded.
		/// </summary>
		public override void Run()
		{
			// The exception service is fetched first because both catch blocks below use it. A
			// failure anywhere in the outer try skips every later step, so the menus might not be
			// built.
			try
			{
				//get configuration service
				ExceptionService = WorkItem.Services.Get<IExceptionService>();
				ConfigurationService = WorkItem.Services.Get<IConfigurationService>();
				// Handlers that use the config field later see this snapshot, not later saved
				// changes.
				config = ConfigurationService.GetConfiguration();
				try
				{
					// AddNew creates the queue service and registers it under IQueueService in
					// this WorkItem's services. It has its own try block so that a failure here is
					// reported and Run still goes on to build the menus, leaving _QueueService
					// null.
					_QueueService = this.WorkItem.Services.AddNew<Commands.Services.QueueService, Commands.Services.IQueueService>();
				}
				catch (Exception ex)
				{
					ExceptionService.HandleException(ex, 60000);
				}
				//AdvancedSettings
				IAdvancedSettingsProviderService settingsService = WorkItem.Services.Get<IAdvancedSettingsProviderService>();
				// The two providers are registered under the display names "Export Template" and
				// "Other". The template provider's settings are what _exportFolder later reads
				// from the configuration.
				settingsService.RegisterProvider("Export Template", new Commands.AdvancedSettingProviders.TemplateProvider());
				settingsService.RegisterProvider("Other", new Commands.AdvancedSettingProviders.GeneralProvider());
				
				//configure context menu
				ConfigureSnippetContextMenu();
				ConfigureFolderContextMenu();
				ExtendFileMenu();
			}
			catch (Exception ex)
			{
				ExceptionService.HandleException(ex, 60000);			
			}
		}

		/// <summary>
		/// Adds items to the "SnippetContextMenu" site in display order, separators included, and
		/// one copy item to the "SearchResultContextMenu" site. Clicking an item then raises its
		/// command. Rename and delete are bound on the root WorkItem's command collection, and the
		/// rest are bound on this WorkItem's.
		/// </summary>
		private void ConfigureSnippetContextMenu()
		{
			// Add the Menu and Toolbar Actions
			ToolStripMenuItem edit = new ToolStripMenuItem("Edit");
			ToolStripMenuItem copyToClipboard = new ToolStripMenuItem("Copy To Clipboard");
			// A second item with the same caption is needed because a WinForms ToolStripItem can
			// belong to only one ToolStrip at a time. Both items invoke the same
			// SnippetCopyToClipboard command.
			ToolStripMenuItem copyResultsToClipboard = new ToolStripMenuItem("Copy To Clipboard");
			ToolStripMenuItem copyWithoutFormatting = new ToolStripMenuItem("Copy Without Formatting");
			ToolStripMenuItem goToReferenceUrl = new ToolStripMenuItem("Go To Reference Url");
			ToolStripSeparator sep1 = new ToolStripSeparator();
			ToolStripMenuItem moveUp = new ToolStripMenuItem("Move Up");
			ToolStripMenuItem moveDown = new ToolStripMenuItem("Move Down");
			ToolStripSeparator sep2 = new ToolStripSeparator();
			ToolStripMenuItem rename = new ToolStripMenuItem("Rename");
			ToolStripMenuItem delete = new ToolStripMenuItem("Delete");
			ToolStripSeparator sep3 = new ToolStripSeparator();
			ToolStripMenuItem properties = new ToolStripMenuItem("File Properties");

			// Context Menu
			WorkItem.UIExtensionSites["SnippetContextMenu"].Add<ToolStripMenuItem>(edit);
			WorkItem.UIExtensionSites["SnippetContextMenu"].Add<ToolStripMenuItem>(copyToClipboard);
			WorkItem.UIExtensionSites["SnippetContextMenu"].Add<ToolStripMenuItem>(copyWithoutFormatting);
			WorkItem.UIExtensionSites["SnippetContextMenu"].Add<ToolStripMenuItem>(goToReferenceUrl);
			WorkItem.UIExtensionSites["SnippetContextMenu"].Add<ToolStripSeparator>(sep1);
			WorkItem.UIExtensionSites["SnippetContextMenu"].Add<ToolStripMenuItem>(moveUp);
			WorkItem.UIExtensionSites["SnippetContextMenu"].Add<ToolStripMenuItem>(moveDown);
			WorkItem.UIExtensionSites["SnippetContextMenu"].Add<ToolStripSeparator>(sep2);
			WorkItem.UIExtensionSites["SnippetContextMenu"].Add<ToolStripMenuItem>(rename);
			WorkItem.UIExtensionSites["SnippetContextMenu"].Add<ToolStripMenuItem>(delete);
			WorkItem.UIExtensionSites["SnippetContextMenu"].Add<ToolStripSeparator>(sep3);
			WorkItem.UIExtensionSites["SnippetContextMenu"].Add<ToolStripMenuItem>(properties);

			WorkItem.UIExtensionSites["SearchResultContextMenu"].Add<ToolStripMenuItem>(copyResultsToClipboard);

			// Register the UI Action
			WorkItem.Commands[Commands.CommandConstants.SnippetEdit].AddInvoker(edit, "Click");
			WorkItem.Commands[Commands.CommandConstants.SnippetCopyToClipboard].AddInvoker(copyToClipboard, "Click");
			WorkItem.Commands[Commands.CommandConstants.SnippetCopyToClipboard].AddInvoker(copyResultsToClipboard, "Click");
			WorkItem.Commands[Commands.CommandConstants.SnippetCopyWithoutFormatting].AddInvoker(copyWithoutFormatting, "Click");
			WorkItem.Commands[Commands.CommandConstants.SnippetGoToReferenceUrl].AddInvoker(goToReferenceUrl, "Click");
			WorkItem.Commands[Commands.CommandConstants.SnippetMoveUp].AddInvoker(moveUp, "Click");
			WorkItem.Commands[Commands.CommandConstants.SnippetMoveDown].AddInvoker(moveDown, "Click");
			// Rename and delete go through RootWorkItem.Commands, so their handlers can live
			// outside this WorkItem.
			WorkItem.RootWorkItem.Commands[Commands.CommandConstants.SnippetRename].AddInvoker(rename, "Click");
			WorkItem.RootWorkItem.Commands[Commands.CommandConstants.DeleteSnippet].AddInvoker(delete, "Click");
			WorkItem.Commands[Commands.CommandConstants.SnippetProperties].AddInvoker(properties, "Click");

			// Register the Event Handler
			WorkItem.RootWorkItem.Commands[Commands.CommandConstants.SnippetCopyToClipboard].ExecuteAction += new EventHandler(SnippetCopytoClipboardHandler);
		}

		/// <summary>
		/// Builds the "FolderContextMenu" site in the same way. Queue, properties and template
		/// export are bound on this WorkItem's commands, and the rest are bound on the root
		/// WorkItem's.
		/// </summary>
		private void ConfigureFolderContextMenu()
		{
			ToolStripMenuItem newSnippet = new ToolStripMenuItem("New Snippet");
			ToolStripMenuItem newFromClipboard = new ToolStripMenuItem("New from Clipboard");
			ToolStripMenuItem newSubFolder = new ToolStripMenuItem("New Subfolder");
			ToolStripSeparator sep1 = new ToolStripSeparator();
			ToolStripMenuItem moveUp = new ToolStripMenuItem("Move Up");
			ToolStripMenuItem moveDown = new ToolStripMenuItem("Move Down");
			ToolStripSeparator sep2 = new ToolStripSeparator();
			ToolStripMenuItem rename = new ToolStripMenuItem("Rename");
			ToolStripMenuItem delete = new ToolStripMenuItem("Delete");
			ToolStripMenuItem refresh = new ToolStripMenuItem("Refresh");
			ToolStripMenuItem queueSnippets = new ToolStripMenuItem("Queue Snippets");
			ToolStripSeparator sep3 = new ToolStripSeparator();
			ToolStripMenuItem importSnippets = new ToolStripMenuItem("Import Snippets");
			ToolStripMenuItem exportSnippets = new ToolStripMenuItem("Export Snippets");
			ToolStripMenuItem textExportSnippets = new ToolStripMenuItem("Export to Single Text File");
			ToolStripMenuItem templateExportSnippets = new ToolStripMenuItem("Template Export");
			ToolStripSeparator sep4 = new ToolStripSeparator();
			ToolStripMenuItem properties = new ToolStripMenuItem("Folder Properties");

			WorkItem.UIExtensionSites["FolderContextMenu"].Add<ToolStripMenuItem>(newSnippet);
			WorkItem.UIExtensionSites["FolderContextMenu"].Add<ToolStripMenuItem>(newFromClipboard);
			WorkItem.UIExtensionSites["FolderContextMenu"].Add<ToolStripMenuItem>(newSubFolder);
			WorkItem.UIExtensionSites["FolderContextMenu"].Add<ToolStripSeparator>(sep1);
			WorkItem.UIExtensionSites["FolderContextMenu"].Add<ToolStripMenuItem>(moveUp);
			WorkItem.UIExtensionSites["FolderContextMenu"].Add<ToolStripMenuItem>(moveDown);
			WorkItem.UIExtensionSites["FolderContextMenu"].Add<ToolStripSeparator>(sep2);
			WorkItem.UIExtensionSites["FolderContextMenu"].Add<ToolStripMenuItem>(rename);
			WorkItem.UIExtensionSites["FolderContextMenu"].Add<ToolStripMenuItem>(delete);
			WorkItem.UIExtensionSites["FolderContextMenu"].Add<ToolStripMenuItem>(refresh);
			WorkItem.UIExtensionSites["FolderContextMenu"].Add<ToolStripMenuItem>(queueSnippets);
			WorkItem.UIExtensionSites["FolderContextMenu"].Add<ToolStripSeparator>(sep3);
			WorkItem.UIExtensionSites["FolderContextMenu"].Add<ToolStripMenuItem>(importSnippets);
			WorkItem.UIExtensionSites["FolderContextMenu"].Add<ToolStripMenuItem>(exportSnippets);
			WorkItem.UIExtensionSites["FolderContextMenu"].Add<ToolStripMenuItem>(textExportSnippets);
			WorkItem.UIExtensionSites["FolderContextMenu"].Add<ToolStripMenuItem>(templateExportSnippets);
			WorkItem.UIExtensionSites["FolderContextMenu"].Add<ToolStripSeparator>(sep4);
			WorkItem.UIExtensionSites["FolderContextMenu"].Add<ToolStripMenuItem>(properties);

			WorkItem.RootWorkItem.Commands[Commands.CommandConstants.NewSnippet].AddInvoker(newSnippet, "Click");
			WorkItem.RootWorkItem.Commands[Commands.CommandConstants.PasteSnippet].AddInvoker(newFromClipboard, "Click");
			WorkItem.RootWorkItem.Commands[Commands.CommandConstants.NewSubFolder].AddInvoker(newSubFolder, "Click");
			WorkItem.RootWorkItem.Commands[Commands.CommandConstants.FolderMoveUp].AddInvoker(moveUp, "Click");
			WorkItem.RootWorkItem.Commands[Commands.CommandConstants.FolderMoveDown].AddInvoker(moveDown, "Click");
			WorkItem.RootWorkItem.Commands[Commands.CommandConstants.FolderRename].AddInvoker(rename, "Click");
			WorkItem.RootWorkItem.Commands[Commands.CommandConstants.FolderDelete].AddInvoker(delete, "Click");
			WorkItem.RootWorkItem.Commands[Commands.CommandConstants.FolderRefresh].AddInvoker(refresh, "Click");
			// FolderQueue, FolderProperties and FolderTemplateExport are handled by the
			// CommandHandler methods further down in this class.
			WorkItem.Commands[Commands.CommandConstants.FolderQueue].AddInvoker(queueSnippets, "Click");
			WorkItem.Commands[Commands.CommandConstants.FolderProperties].AddInvoker(properties, "Click");
			WorkItem.RootWorkItem.Commands[Commands.CommandConstants.FolderImport].AddInvoker(importSnippets, "Click");
			WorkItem.RootWorkItem.Commands[Commands.CommandConstants.FolderExport].AddInvoker(exportSnippets, "Click");
			WorkItem.RootWorkItem.Commands[Commands.CommandConstants.FolderTextExport].AddInvoker(textExportSnippets, "Click");
			WorkItem.Commands[Commands.CommandConstants.FolderTemplateExport].AddInvoker(templateExportSnippets, "Click");


			// Attaches DeleteFolderHandler(object, EventArgs) directly to the root-level
			// FolderDelete command's ExecuteAction.
			WorkItem.RootWorkItem.Commands[Commands.CommandConstants.FolderDelete].ExecuteAction += new EventHandler(DeleteFolderHandler);
		}

		/// <summary>
		/// Puts a separator, then Export and then Import, into the "FileMenuBeforeExit" site, and
		/// binds them to the root commands named "FolderImport" and "FolderExport".
		/// </summary>
		public void ExtendFileMenu()
		{
			ToolStripMenuItem importSnippets = new ToolStripMenuItem("Import Snippets");
			ToolStripMenuItem exportSnippets = new ToolStripMenuItem("Export Snippets");
			ToolStripSeparator sep = new ToolStripSeparator();
			
			WorkItem.UIExtensionSites["FileMenuBeforeExit"].Add(sep);
			WorkItem.UIExtensionSites["FileMenuBeforeExit"].Add(exportSnippets);
			WorkItem.UIExtensionSites["FileMenuBeforeExit"].Add(importSnippets);
			
			WorkItem.RootWorkItem.Commands["FolderImport"].AddInvoker(importSnippets, "Click");
			WorkItem.RootWorkItem.Commands["FolderExport"].AddInvoker(exportSnippets, "Click");
			// Both commands start disabled so import and export can't run before a folder has been
			// selected. The selection handlers below switch the FolderImport/FolderExport commands
			// on for a folder and off for a snippet.
			WorkItem.RootWorkItem.Commands["FolderImport"].Status = CommandStatus.Disabled;
			WorkItem.RootWorkItem.Commands["FolderExport"].Status = CommandStatus.Disabled;
		}
		#region EventHandlers

		#region EventPublications
		/// <summary>
		/// Detail Shell Activated
		/// </summary>
		[EventPublication("DetailShellActivated")]
		public event EventHandler ActivateDetailShell;

		[EventPublication("DeleteFolder")]
		public event EventHandler<EventArgs<Folder>> FolderDeleted;

		/// <summary>
		/// Raised after a snippet has moved, carrying the moved snippet so that subscribers can
		/// select it again.
		/// </summary>
		[EventPublication("MoveSnippetUp")]
		public event EventHandler<EventArgs<Snippet>> MoveSnippetUp;
		[EventPublication("MoveSnippetDown")]
		public event EventHandler<EventArgs<Snippet>> MoveSnippetDown;


		#endregion

		#region EventSubscriptions

		/// <summary>
		/// Handles the Snippet Selected event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		[EventSubscription("SnippetSelected", ThreadOption.UserInterface)]
		public void SelectedSnippetChanged(object sender, EventArgs<Snippet> e)
		{
			// Stores the snippet, then derives the state of three commands from it. If e.Data is
			// null, SelectedSnippet becomes null first and the property reads then throw into the
			// catch block, which reports code 60001.
			try
			{
				SelectedSnippet = e.Data;

				CommandStatus goToReferenceUrlStatus = (!String.IsNullOrEmpty(SelectedSnippet.ReferenceUrl) && SelectedSnippet.ReferenceUrl.Length > 7 && SelectedSnippet.ReferenceUrl.StartsWith("http://", StringComparison.CurrentCultureIgnoreCase)) ? CommandStatus.Enabled : CommandStatus.Disabled;
				WorkItem.Commands[CommandConstants.SnippetGoToReferenceUrl].Status = goToReferenceUrlStatus;

				// Move Up is possible only when there is a previous snippet in the chain, and Move
				// Down only when there is a next one. This matches the null neighbours that
				// swapSnippets would otherwise be given.
				CommandStatus previousStatus = (SelectedSnippet.PreviousSnippet != null) ? CommandStatus.Enabled : CommandStatus.Disabled;
				WorkItem.Commands[CommandConstants.SnippetMoveUp].Status = previousStatus;

				CommandStatus nextStatus = (SelectedSnippet.NextSnippet != null) ? CommandStatus.Enabled : CommandStatus.Disabled;
				WorkItem.Commands[CommandConstants.SnippetMoveDown].Status = nextStatus;

				//disable Import/Export at Root level
				WorkItem.RootWorkItem.Commands[CommandConstants.FolderImport].Status = CommandStatus.Disabled;
				WorkItem.RootWorkItem.Commands[CommandConstants.FolderExport].Status = CommandStatus.Disabled;
			}
			catch (Exception ex)
			{
				ExceptionService.HandleException(ex, 60001);
			}
		}

		/// <summary>
		/// Handles the Folder Selected Event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		[EventSubscription("FolderSelected", ThreadOption.UserInterface)]
		public void SelectedFolderChanged(object sender, EventArgs<Folder> e)
		{
			// Stores the folder and derives the paste, move and import/export command states from
			// it. A null e.Data leads to an exception that is reported with code 60002.
			try
			{
				SelectedFolder = e.Data;

				// The clipboard is checked only at the moment of selection. Text copied later does
				// not enable paste until a folder is selected again.
				CommandStatus pasteStatus = Clipboard.ContainsData(DataFormats.Text) ? CommandStatus.Enabled : CommandStatus.Disabled;
				WorkItem.RootWorkItem.Commands[CommandConstants.PasteSnippet].Status = pasteStatus;


				// Only top-level folders (Parent null) with a sibling on that side can move, so
				// subfolders always get both move commands disabled.
				CommandStatus upStatus = (SelectedFolder.Parent == null && SelectedFolder.PreviousFolder != null) ? CommandStatus.Enabled : CommandStatus.Disabled;
				WorkItem.Commands[CommandConstants.FolderMoveUp].Status = upStatus;
				CommandStatus downStatus = (SelectedFolder.Parent == null && SelectedFolder.NextFolder != null) ? CommandStatus.Enabled : CommandStatus.Disabled;
				WorkItem.Commands[CommandConstants.FolderMoveDown].Status = downStatus;

				//enable Import/Export
				WorkItem.RootWorkItem.Commands[CommandConstants.FolderImport].Status = CommandStatus.Enabled;
				WorkItem.RootWorkItem.Commands[CommandConstants.FolderExport].Status = CommandStatus.Enabled;
			}
			catch (Exception ex)
			{
				ExceptionService.HandleException(ex, 60002);
			}
		}


		/// <summary>
		/// Handles the Other Snippet Selected Event(s)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		[EventSubscription("ClipboardSnippetSelected", ThreadOption.UserInterface)]
		[EventSubscription("SnipplrSnippetSelected", ThreadOption.UserInterface)]
		public void OtherSnippetSelected(object sender, EventArgs<Snippet> e)
		{
			//disable Import/Export at Root level
			try
			{
				// Subscribed to both the "ClipboardSnippetSelected" and "SnipplrSnippetSelected"
				// topics. Only import/export is changed, and SelectedSnippet keeps the last
				// snippet chosen from the tree.
				WorkItem.RootWorkItem.Commands[CommandConstants.FolderImport].Status = CommandStatus.Disabled;
				WorkItem.RootWorkItem.Commands[CommandConstants.FolderExport].Status = CommandStatus.Disabled;
			}
			catch (Exception ex)
			{
				ExceptionService.HandleException(ex, 60012);
			}
		}

		#endregion

		#region Commands
		/// <summary>
		/// Handles the Snippet Edit Command
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		[CommandHandler("SnippetEdit")]
		public void SnippetEditHandler(object sender, EventArgs e)
		{
			try
			{
				// The event field is null when nothing has subscribed, so it is tested before
				// being raised.
				if (ActivateDetailShell != null)
				{
					ActivateDetailShell(this, new EventArgs());
				}
			}
			catch (Exception ex)
			{
				ExceptionService.HandleException(ex, 60003);
			}
		}

		/// <summary>
		/// Copies the currently selected snippet to the clipboard
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		[CommandHandler("SnippetCopyToClipboard")]
		public void SnippetCopytoClipboardHandler(object sender, EventArgs e)
		{
			try
			{
				IFileSnippetService snippetService = WorkItem.Services.Get<IFileSnippetService>();
				// The file snippet service builds the clipboard payload from the snippet. Passing
				// true to SetDataObject keeps the data on the clipboard after the application
				// exits.
				DataObject dataObject = snippetService.ConvertToDataObject(SelectedSnippet);
				Clipboard.SetDataObject(dataObject, true);
			}
			catch (Exception ex)
			{
				ExceptionService.HandleException(ex, 60004);
			}
		}

		/// <summary>
		/// Copies the currently selected snippet to the clipboard without formatting
		/// </summary>
		[CommandHandler("SnippetCopyWithoutFormatting")]
		public void SnippetCopytoClipboardWithoutFormattingHandler(object sender, EventArgs e)
		{
			try
			{
				IFileSnippetService snippetService = WorkItem.Services.Get<IFileSnippetService>();
				// The extra true argument to ConvertToDataObject is the only difference from
				// SnippetCopytoClipboardHandler.
				DataObject dataObject = snippetService.ConvertToDataObject(SelectedSnippet, true);
				Clipboard.SetDataObject(dataObject, true);
			}
			catch (Exception ex)
			{
				ExceptionService.HandleException(ex, 60005);
			}
		}

		/// <summary>
		/// Opens the web page for a reference url
		/// </summary>
		[CommandHandler("SnippetGoToReferenceUrl")]
		public void SnippetGoToReferenceUrlHandler(object sender, EventArgs e)
		{
			try
			{
				// Process.Start with a URL opens it through the shell's default handler. The
				// handler does not check the URL itself; it relies on the command being disabled
				// for unsuitable URLs.
				Process.Start(SelectedSnippet.ReferenceUrl);
			}
			catch (Exception ex)
			{
				ExceptionService.HandleException(ex, 60006);
			}
		}

		[CommandHandler("SnippetMoveUp")]
		public void SnippetMoveUpHandler(object sender, EventArgs e)
		{
			// The selected snippet is passed as current and its predecessor as previous, so the
			// selected snippet ends up in front. With no predecessor, swapSnippets dereferences
			// null, which is reported with code 60007.
			try
			{
				Snippet previousSnippet = SelectedSnippet.PreviousSnippet;
				Snippet currentSnippet = SelectedSnippet;
				//swap the orders
				swapSnippets(currentSnippet, previousSnippet);

				//fire event to reselect
				if (MoveSnippetUp != null)
				{
					MoveSnippetUp(this, new EventArgs<Snippet>(SelectedSnippet));
				}
			}
			catch (Exception ex)
			{
				ExceptionService.HandleException(ex, 60007);
			}
		}

		[CommandHandler("SnippetMoveDown")]
		public void SnippetMoveDownHandler(object sender, EventArgs e)
		{
			try
			{
				// Reuses swapSnippets by treating the next snippet as current and the selected one
				// as previous. The next snippet moves in front, which moves the selection down one
				// place, and the event still carries the selected snippet.
				Snippet previousSnippet = SelectedSnippet;
				Snippet currentSnippet = SelectedSnippet.NextSnippet;
				//swap the orders
				swapSnippets(currentSnippet, previousSnippet);

				//fire event to reselect
				if (MoveSnippetDown != null)
				{
					MoveSnippetDown(this, new EventArgs<Snippet>(SelectedSnippet));
				}
			}
			catch (Exception ex)
			{
				ExceptionService.HandleException(ex, 60008);
			}
		}

		[CommandHandler("SnippetProperties")]
		public void SnippetPropertiesHandler(object sender, EventArgs e)
		{
			try
			{
				IFileSnippetService fls = WorkItem.Services.Get<IFileSnippetService>();
				fls.ShowPropertiesDialog(SelectedSnippet);
			}
			catch (Exception ex)
			{
				ExceptionService.HandleException(ex, 60009);
			}
		}

		[CommandHandler("FolderDelete")]
		public void DeleteFolderHandler(object sender, EventArgs e)
		{
			// The EventArgs<Folder> argument makes C# pick the more specific overload below.
			// SelectedFolder is cleared and GoHome runs even when the user cancels in that
			// overload, and this method has no catch of its own.
			DeleteFolderHandler(sender, new EventArgs<Folder>(SelectedFolder));
			SelectedFolder = null;
			//go to root folder
			WorkItem.Commands[CommandConstants.GoHome].Execute();
		}

		/// <summary>
		/// Also subscribed to the "FolderDeleted" topic. A null folder is ignored. A top-level
		/// folder offers three outcomes and then has its sibling links repaired, while a subfolder
		/// gets a simple OK/Cancel.
		/// </summary>
		[EventSubscription("FolderDeleted", ThreadOption.UserInterface)]
		public void DeleteFolderHandler(object sender, EventArgs<Folder> e)
		{
			try
			{
				IFileSnippetService fss = WorkItem.Services.Get<IFileSnippetService>();
				if (e.Data != null)
				{
					//check for root folder to ask before deleting
					if (e.Data.Parent == null)
					{
						// Yes deletes the folder through the file service. No only drops it from
						// the configured top-level folders. Cancel returns before the sibling
						// relinking.
						DialogResult dr = MessageBox.Show("Click \"Yes\" to permanently delete the folder and its contents, \"No\" to no longer display it, and \"Cancel\" to do nothing.", "Remove Root Folder", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
						switch (dr)
						{
							case DialogResult.Cancel:
								return;
							case DialogResult.Yes:
								fss.DeleteFolder(e.Data);
								break;
							case DialogResult.No:
								// Reads the configuration from the service, removes this folder's
								// path from TopLevelFolders, saves it, and then lets the folder
								// raise its own removal notification.
								IConfigurationService cs = WorkItem.Services.Get<IConfigurationService>();
								SnipItConfig config = cs.GetConfiguration();
								config.TopLevelFolders.Remove(fss.GetFolderPath(e.Data));
								cs.SaveConfiguration(config);
								e.Data.OnFolderRemoved();
								break;
						}
                        //re-order the folders
                        if (e.Data.NextFolder != null)
                        {
                            // Unlinks the folder from the top-level sibling chain. For A <-> B <->
                            // C with B removed, C.PreviousFolder becomes A and A.NextFolder
                            // becomes C.
                            e.Data.NextFolder.PreviousFolder = e.Data.PreviousFolder;
                        }
                        if (e.Data.PreviousFolder != null)
                        {
                            e.Data.PreviousFolder.NextFolder = e.Data.NextFolder;
                        }
					}
					else
					{
						//confirm
						DialogResult dr = MessageBox.Show("Are you sure you want to permanently delete this folder and all of its contents?", "Delete Subfolder", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
						// Subfolders have no sibling links to repair here; only the file service
						// deletion happens.
						if (dr == DialogResult.OK)
						{
							fss.DeleteFolder(e.Data);
						}
					}

				}
			}
			catch (Exception ex)
			{
				ExceptionService.HandleException(ex, 60010);
			}
		}

		[CommandHandler("FolderQueue")]
		public void FolderQueueHandler(object sender, EventArgs e)
		{
			try
			{
				// An empty folder does nothing. Otherwise only the folder's first snippet is
				// passed to the queue service.
				if (SelectedFolder.Snippets.Count > 0)
				{
					QueueService.QueueSnippet(SelectedFolder.Snippets[0]);
					IConfigurationService cs = WorkItem.Services.Get<IConfigurationService>();
					SnipItConfig config = cs.GetConfiguration();
					// The configuration is read again here, so a change to HideQueuePreview
					// applies without a restart.
					if (!config.HideQueuePreview)
					{
						// A modeless form is disposed when it is closed, so a closed preview is
						// replaced with a new one. An open preview is reused, and it is refreshed
						// with SetProperties before being shown.
						if (preview == null || preview.IsDisposed)
						{
							preview = new Commands.Services.QueuePreview(QueueService, WorkItem);
						}
						this.preview.SetProperties();
						this.preview.Show();
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionService.HandleException(ex, 60012);
			}
		}

		[CommandHandler("FolderTemplateExport")]
		public void FolderTemplateExportHandler(object sender, EventArgs e)
		{
			try
			{
				// The dialog starts at the configured default root location. Nothing is written
				// unless the user confirms with OK, and the dialog is disposed afterwards.
				FolderBrowserDialog folderDialog = new FolderBrowserDialog();
				folderDialog.Description = "Select the folder to generate the templated export files. (A file will be created for each snippet based on settings in the Advanced Options screen)";
				folderDialog.RootFolder = Environment.SpecialFolder.Desktop;
				folderDialog.SelectedPath = config.RootFolderDefaultLocation;
				folderDialog.ShowNewFolderButton = true;
				if (folderDialog.ShowDialog() == DialogResult.OK)
				{
					_exportFolder(SelectedFolder, folderDialog.SelectedPath);
				}
				folderDialog.Dispose();
			}
			catch (Exception ex)
			{
				
				ExceptionService.HandleException(ex, 60013);
			}
		}
		/// <summary>
		/// Depth-first export. Each child folder gets a subdirectory named after it, created only
		/// if missing, and is exported into it before this folder's own snippets are written into
		/// path. Parts are joined with "/", which Windows paths accept.
		/// </summary>
		private void _exportFolder(Folder folder, string path)
		{
			foreach (Folder f in folder.ChildFolders)
			{
				string thisDir = String.Format("{0}/{1}", path, f.Name);
				if (!Directory.Exists(thisDir))
				{
					Directory.CreateDirectory(thisDir);
				}
				_exportFolder(f, thisDir);
			}
			// A null extension becomes ".txt". A value without a leading dot gets one, so "md"
			// becomes ".md" and ".md" stays as it is. Values of length 0 or 1 are used unchanged.
			string extension = config.ExportExtension == null ? ".txt" : config.ExportExtension;
			if (extension.Length > 1 && extension.Substring(0, 1) != ".")
			{
				extension = "." + extension;
			}
			IFileSnippetService fileService = WorkItem.Services.Get<IFileSnippetService>();
			foreach (Snippet s in folder.Snippets)
			{
				// The file name is built from the snippet Description, cleaned of the characters a
				// file name can't hold, plus the extension. Two snippets with the same cleaned
				// description map to the same file, and the later one wins.
				string tfilename = String.Format("{0}/{1}{2}", path, fileService.CleanFileName(s.Description), extension);
				if (File.Exists(tfilename))
				{
					File.Delete(tfilename);
				}
				// The template is taken again for each snippet because the replacements below
				// overwrite the local copy.
				string template = config.ExportTemplate;
				string content = s.Content;
				// For snippets with FileVersion below 2, Content is loaded as RTF into a
				// RichTextBox and its plain Text is used, so the output contains no RTF markup.
				if (s.FileVersion < 2)
				{
					RichTextBox convert = new RichTextBox();
					convert.Rtf = s.Content;
					content = convert.Text;
					convert.Dispose();
				}
				// A MatchEvaluator lambda is used instead of a replacement string so that "$" in
				// snippet text is inserted literally rather than read as a substitution such as
				// $1. Placeholders are matched ignoring case, so "[[content]]" also matches.
				template = Regex.Replace(template, "\\[\\[Content\\]\\]", m => content, RegexOptions.IgnoreCase);
				template = Regex.Replace(template, "\\[\\[Description\\]\\]", m => s.Description, RegexOptions.IgnoreCase);
				template = Regex.Replace(template, "\\[\\[Notes\\]\\]", m => s.Notes, RegexOptions.IgnoreCase);
				template = Regex.Replace(template, "\\[\\[Tags\\]\\]", m => s.TagString, RegexOptions.IgnoreCase);
				// When ReferenceUrl is null, the "[[ReferenceUrl]]" placeholder text is left in
				// the output as it is.
				if (s.ReferenceUrl != null)
				{
					template = Regex.Replace(template, "\\[\\[ReferenceUrl\\]\\]", m => s.ReferenceUrl, RegexOptions.IgnoreCase);
				}
				// File.WriteAllText writes UTF-8 without a byte order mark and replaces any file
				// with the same name.
				File.WriteAllText(tfilename, template);
			}
		}

		[CommandHandler("FolderProperties")]
		public void FolderPropertiesHandler(object sender, EventArgs e)
		{
			try
			{
				IFileSnippetService fls = WorkItem.Services.Get<IFileSnippetService>();
				fls.ShowPropertiesDialog(SelectedFolder);
			}
			catch (Exception ex)
			{
				ExceptionService.HandleException(ex, 6001);
			}
		}
		#endregion
		#region Helper Functions
		/// <summary>
		/// Expects previous to sit directly before current in both the linked chain and the same
		/// ParentFolder. Afterwards current sits before previous, in their Order values, their
		/// links, the folder's list, and on disk.
		/// </summary>
		private void swapSnippets(Snippet current, Snippet previous)
		{
			IFileSnippetService fileManager = WorkItem.Services.Get<IFileSnippetService>();
			// Swapping two equal Order values would change nothing, so the parent folder is
			// reordered first and previous.Order is read after that.
			if (previous.Order == current.Order)
			{
				fileManager.ReorderFolder(current.ParentFolder);
			}
			// The Order values are exchanged. For previous = 3 and current = 4, current becomes 3
			// and previous becomes 4.
			int previousOrder = previous.Order;
			previous.Order = current.Order;
			current.Order = previousOrder;

			// Relinks P <-> previous <-> current <-> N as P <-> current <-> previous <-> N, with P
			// and N possibly null, and then points the outer neighbours back at the moved nodes.
			current.PreviousSnippet = previous.PreviousSnippet;
			previous.NextSnippet = current.NextSnippet;
			current.NextSnippet = previous;
			previous.PreviousSnippet = current;
			if (current.PreviousSnippet != null) current.PreviousSnippet.NextSnippet = current;
			if (previous.NextSnippet != null) previous.NextSnippet.PreviousSnippet = previous;
			Folder par = current.ParentFolder;
			// The list is updated to match. [A, prev, cur, N] becomes [A, prev, N] after the
			// removal, prev is then at index 1, and inserting there gives [A, cur, prev, N].
			par.Snippets.Remove(current);
			par.Snippets.Insert(par.Snippets.IndexOf(previous), current);

			// Both snippets are saved because both have a new Order value.
			fileManager.SaveSnippet(previous);
			fileManager.SaveSnippet(current);
		}
		#endregion
		#endregion
		#endregion
	}
}
