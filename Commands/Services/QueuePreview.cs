/*
 * Shows the queue service's current snippet between its previous and next neighbours in a small
 * always-on-top window. The constructor subscribes to IQueueService.SnippetChanged, and each event
 * calls SetProperties. SetProperties reads CurrentSnippet with its PreviousSnippet and NextSnippet
 * links and rewrites the labels, the read-only content box and the button states. The buttons only
 * ask the service to move; the window changes only when the service raises the event. Handler
 * errors go to the work item's IExceptionService, and Dispose unsubscribes.
 */
#region Using

using System;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Practices.CompositeUI;

using LanraFen.Infrastructure.Interface;
using LanraFen.Services.Interface;
#endregion

namespace LanraFen.Commands.Services
{
    /// <summary>
    /// Small window that shows the queued snippet with the one before and after it. It follows
    /// IQueueService.SnippetChanged, so the hot keys move it along, and its buttons step the queue.
    /// </summary>
    public class QueuePreview : Form
    {
        #region Fields
        private IQueueService _QueueService;
        private WorkItem _WorkItem;
        private Label lblPrevious;
        private Label lblCurrent;
        private Label lblNext;
        private TextBox txtContent;
        private Button btnPrevious;
        private Button btnNext;
        private Label lblKeys;
        #endregion

        #region Constructors
        public QueuePreview(IQueueService queueService, WorkItem workItem)
        {
            _QueueService = queueService;
            _WorkItem = workItem;
            // Controls are created before subscribing because the handler writes to them. The
            // window stays blank until SetProperties is called or the event fires.
            InitializeComponent();
            _QueueService.SnippetChanged += new EventHandler<EventArgs<Snippet>>(QueueService_SnippetChanged);
        }
        #endregion

        #region Methods
        private void InitializeComponent()
        {
            this.lblPrevious = new Label();
            this.lblCurrent = new Label();
            this.lblNext = new Label();
            this.txtContent = new TextBox();
            this.btnPrevious = new Button();
            this.btnNext = new Button();
            this.lblKeys = new Label();
            this.SuspendLayout();
            // 
            // lblPrevious
            // 
            this.lblPrevious.ForeColor = SystemColors.GrayText;
            this.lblPrevious.Location = new Point(8, 8);
            this.lblPrevious.Name = "lblPrevious";
            this.lblPrevious.Size = new Size(304, 18);
            this.lblPrevious.AutoEllipsis = true;
            // 
            // lblCurrent
            // 
            this.lblCurrent.Font = new Font("Verdana", 9.75F, FontStyle.Bold);
            this.lblCurrent.Location = new Point(8, 28);
            this.lblCurrent.Name = "lblCurrent";
            this.lblCurrent.Size = new Size(304, 20);
            this.lblCurrent.AutoEllipsis = true;
            // 
            // txtContent
            // 
            this.txtContent.Location = new Point(8, 50);
            this.txtContent.Multiline = true;
            this.txtContent.Name = "txtContent";
            this.txtContent.ReadOnly = true;
            this.txtContent.ScrollBars = ScrollBars.Both;
            this.txtContent.Size = new Size(304, 110);
            this.txtContent.TabStop = false;
            this.txtContent.WordWrap = false;
            // 
            // lblNext
            // 
            this.lblNext.ForeColor = SystemColors.GrayText;
            this.lblNext.Location = new Point(8, 164);
            this.lblNext.Name = "lblNext";
            this.lblNext.Size = new Size(304, 18);
            this.lblNext.AutoEllipsis = true;
            // 
            // btnPrevious
            // 
            this.btnPrevious.Location = new Point(8, 188);
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.Size = new Size(90, 26);
            this.btnPrevious.TabIndex = 0;
            this.btnPrevious.Text = "< Previous";
            this.btnPrevious.Click += new EventHandler(this.btnPrevious_Click);
            // 
            // btnNext
            // 
            this.btnNext.Location = new Point(222, 188);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new Size(90, 26);
            this.btnNext.TabIndex = 1;
            this.btnNext.Text = "Next >";
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            // 
            // lblKeys
            // 
            this.lblKeys.ForeColor = SystemColors.GrayText;
            this.lblKeys.Location = new Point(8, 218);
            this.lblKeys.Name = "lblKeys";
            this.lblKeys.Size = new Size(304, 32);
            this.lblKeys.Text = "Ctrl+Alt+V paste and move on, Ctrl+Alt+C copy again, Ctrl+Alt+1 previous, Ctrl+Alt+2 next";
            // 
            // QueuePreview
            // 
            this.ClientSize = new Size(320, 254);
            this.Controls.Add(this.lblPrevious);
            this.Controls.Add(this.lblCurrent);
            this.Controls.Add(this.txtContent);
            this.Controls.Add(this.lblNext);
            this.Controls.Add(this.btnPrevious);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.lblKeys);
            this.Font = new Font("Verdana", 8.25F);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QueuePreview";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Snippet Queue";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Shows the queue service's current snippet, its neighbours, and enables the buttons for
        /// the neighbours that exist.
        /// </summary>
        public void SetProperties()
        {
            // Example: with A, B, C queued and B current, the labels read "Previous: A", "B" and
            // "Next: C", and both buttons are enabled. With A current, the first label reads
            // "(start of the queue)" and Previous is disabled.
            Snippet current = _QueueService.CurrentSnippet;
            Snippet previous = current == null ? null : current.PreviousSnippet;
            Snippet next = current == null ? null : current.NextSnippet;

            lblPrevious.Text = previous == null ? "(start of the queue)" : "Previous: " + previous.Description;
            lblCurrent.Text = current == null ? "(nothing queued)" : current.Description;
            lblNext.Text = next == null ? "(end of the queue)" : "Next: " + next.Description;
            txtContent.Text = current == null ? String.Empty : getText(current);

            btnPrevious.Enabled = previous != null;
            btnNext.Enabled = next != null;
        }

        /// <summary>
        /// The snippet's plain text; content below FileVersion 2 is RTF and is read through a
        /// RichTextBox.
        /// </summary>
        private static string getText(Snippet snippet)
        {
            if (snippet.Content == null)
            {
                return String.Empty;
            }
            if (snippet.FileVersion < 2)
            {
                using (RichTextBox convert = new RichTextBox())
                {
                    // Setting Rtf throws on text that is not valid RTF, and the exception reaches
                    // whoever called SetProperties.
                    convert.Rtf = snippet.Content;
                    return convert.Text.Replace("\n", Environment.NewLine);
                }
            }
            // Line breaks are first reduced to \n, so "a\r\nb" comes out as "a\r\nb" again rather
            // than "a\r\r\nb".
            return snippet.Content.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The service outlives the window, so the handler is removed with it.
                _QueueService.SnippetChanged -= new EventHandler<EventArgs<Snippet>>(QueueService_SnippetChanged);
            }
            base.Dispose(disposing);
        }
        #endregion

        #region EventHandlers
        private void QueueService_SnippetChanged(object sender, EventArgs<Snippet> e)
        {
            try
            {
                SetProperties();
            }
            catch (Exception ex)
            {
                _WorkItem.Services.Get<IExceptionService>().HandleException(ex, 60014);
            }
        }

        private void btnPrevious_Click(object sender, EventArgs e)
        {
            try
            {
                // The display is not touched here; it refreshes only when the service raises
                // SnippetChanged.
                _QueueService.MovePrevious();
            }
            catch (Exception ex)
            {
                _WorkItem.Services.Get<IExceptionService>().HandleException(ex, 60015);
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                _QueueService.MoveNext();
            }
            catch (Exception ex)
            {
                _WorkItem.Services.Get<IExceptionService>().HandleException(ex, 60016);
            }
        }
        #endregion
    }
}
