/*
 * Minimal command contract: an Execute action plus name, description and tooltip text.
 */
using System;

namespace LanraFen.Services.Interface
{
    public interface ICommand
    {
        void Execute();
        string Name { get; }
        String Description { get; }
        String ToolTip { get; }
    }
}
