/*
 * Keeps one current snippet from a chain linked through NextSnippet and PreviousSnippet, and keeps
 * the clipboard filled with it. Global Ctrl+Alt hotkeys paste the snippet, recopy it, or step
 * through the chain. The constructor registers four QueueSnippet tokens with the hotkey service,
 * and the KeyPressed handler matches the pressed token by reference. Every change of current
 * snippet goes through QueueSnippet, which moves the IsQueued flag, rewires the change
 * subscription, refreshes the clipboard and raises SnippetChanged.
 */
#region Using

using System;
using System.Windows.Forms;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;

using LanraFen.Infrastructure.Interface;
using LanraFen.Services.Interface;
using System.Threading;
#endregion

namespace LanraFen.Commands.Services
{
  public class QueueService : IQueueService
  {
    private IHotKeyService _HotKeyService;
    private WorkItem _WorkItem;
    private IExceptionService _ExceptionService;
    /// <summary>
    /// These instances only identify which hotkey fired; each is registered once and compared by
    /// reference in the handler.
    /// </summary>
    private QueueSnippet pasteKeySnippet = new QueueSnippet();
    private QueueSnippet copyKeySnippet = new QueueSnippet();
    private QueueSnippet nextKeySnippet = new QueueSnippet();
    private QueueSnippet previousKeySnippet = new QueueSnippet();
    /// <summary>
    /// Set for the duration of a paste, so a paste hotkey handled meanwhile does nothing.
    /// </summary>
    private bool pasting;


    [InjectionConstructor]
    public QueueService(WorkItem workItem
        , IHotKeyService hotkeySvc
        , IExceptionService exceptionService)
    {
      this._WorkItem = workItem;
      this._HotKeyService = hotkeySvc;
      this._ExceptionService = exceptionService;

      _HotKeyService.KeyPressed += new EventHandler<KeyPressedEventArgs>(_HotKeyService_KeyPressed);

      // Registration failures are swallowed, so the service still works through MoveNext,
      // MovePrevious and QueueSnippet when the key combinations are unavailable.
      try
      {
        _HotKeyService.RegisterHotKey(ModifierKeys.Control | ModifierKeys.Alt, Keys.V, pasteKeySnippet);
        _HotKeyService.RegisterHotKey(ModifierKeys.Control | ModifierKeys.Alt, Keys.C, copyKeySnippet);
        _HotKeyService.RegisterHotKey(ModifierKeys.Control | ModifierKeys.Alt, Keys.D1, previousKeySnippet);
				_HotKeyService.RegisterHotKey(ModifierKeys.Control | ModifierKeys.Alt, Keys.D2, nextKeySnippet);
      }
      catch (Exception)
      {
        //Ignore Errors on registration
      }
    }

    void _HotKeyService_KeyPressed(object sender, KeyPressedEventArgs e)
    {
      if (e.Snippet == pasteKeySnippet && CurrentSnippet != null && !pasting)
      {        
        // The clipboard is refilled first, since other programs may have replaced its contents
        // since the snippet was queued.
        PrepareClipboard();
      
        pasting = true;
        Thread.Sleep(500);
        SendKeys.SendWait("^v");
        e.Snippet.IsQueued = false;
        // Advancing after each paste lets repeated Ctrl+Alt+V walk the chain: with A→B→C it pastes
        // A and queues B, then B, then C; after C the clipboard is emptied.
        if (this.CurrentSnippet.NextSnippet != null)
        {
          this.QueueSnippet(this.CurrentSnippet.NextSnippet);
        }
        else
        {
          Clipboard.Clear();
        }
        pasting = false;        
      }

      if (e.Snippet == copyKeySnippet)
      {
        PrepareClipboard();
      }

      // Both navigation keys do nothing at their end of the chain, because the neighbour must be
      // non-null.
      if (e.Snippet == previousKeySnippet && this.CurrentSnippet != null && this.CurrentSnippet.PreviousSnippet != null)
      {
        e.Snippet.IsQueued = false;
        this.QueueSnippet(this.CurrentSnippet.PreviousSnippet);
      }
      if (e.Snippet == nextKeySnippet && this.CurrentSnippet != null && this.CurrentSnippet.NextSnippet != null)
      {
        e.Snippet.IsQueued = false;
        this.QueueSnippet(this.CurrentSnippet.NextSnippet);
      }


    }

    #region IQueueService Members

    private Snippet _CurrentSnippet;
    public event EventHandler<EventArgs<Snippet>> SnippetChanged;

    public Snippet CurrentSnippet
    {
      get { return _CurrentSnippet; }
    }

    public void MoveNext()
    {
      if (CurrentSnippet != null)
      {
        this.QueueSnippet(CurrentSnippet.NextSnippet);
      }
    }
    public void MovePrevious()
    {
      if (CurrentSnippet != null)
      {
        this.QueueSnippet(this.CurrentSnippet.PreviousSnippet);
      }
    }

    /// <summary>
    /// A null snippet is ignored, which is how MoveNext and MovePrevious stop at the ends.
    /// </summary>
    public void QueueSnippet(Snippet snippet)
    {
      if (snippet != null)
      {
        if (_CurrentSnippet != null)
        {
          // Unsubscribing first means edits to the previously queued snippet no longer raise
          // SnippetChanged.
          _CurrentSnippet.SnippetChanged -= new EventHandler(CurrentSnippetChanged);
          _CurrentSnippet.IsQueued = false;
        }
        this._CurrentSnippet = snippet;      
        _CurrentSnippet.IsQueued = true;
        _CurrentSnippet.SnippetChanged += new EventHandler(CurrentSnippetChanged);

        PrepareClipboard();

        if (SnippetChanged != null)
          SnippetChanged(this, new EventArgs<Snippet>(_CurrentSnippet));
      }
    }

    /// <summary>
    /// Edits to the current snippet are re-raised as the service's own SnippetChanged.
    /// </summary>
    private void CurrentSnippetChanged(object sender, System.EventArgs e)
    {
      if (SnippetChanged != null)
        SnippetChanged(this, new EventArgs<Snippet>(_CurrentSnippet));
    }

    /// <summary>
    /// Errors are reported to the exception service with code 60004 instead of being thrown. The
    /// file snippet service is looked up on each call.
    /// </summary>
    public void PrepareClipboard()
    {
      try
      {
        if (CurrentSnippet != null)
        {
          IFileSnippetService fileService = _WorkItem.Services.Get<IFileSnippetService>();
          DataObject dataObj = fileService.ConvertToDataObject(CurrentSnippet);
          Clipboard.SetDataObject(dataObj, true);
        }
      }
      catch (Exception ex)
      {
        this._ExceptionService.HandleException(ex, 60004);
      }
    }

    #endregion
  }

  /// <summary>
  /// A QueueSnippet serves here as a hotkey token and reports that it cannot be mapped to a hotkey.
  /// </summary>
  public class QueueSnippet : Snippet
  {
    public override void EnsureUpTodate()
    {

    }
    public override bool CanMapToHotKey()
    {
      return false;
    }
  }
}
