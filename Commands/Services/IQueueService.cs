/*
 * Declares a snippet queue: QueueSnippet adds entries, MoveNext and MovePrevious step through
 * them, and SnippetChanged carries the Snippet exposed as CurrentSnippet.
 */
using System;
using LanraFen.Infrastructure.Interface;
using LanraFen.Services.Interface.Constants;
using LanraFen.Services.Interface;

namespace LanraFen.Commands.Services
{
    public interface IQueueService
    {
        void MoveNext();
        void MovePrevious();
        void PrepareClipboard();
        void QueueSnippet(Snippet snippet);

        event EventHandler<EventArgs<Snippet>> SnippetChanged;
        Snippet CurrentSnippet { get; }
    }
}
