// Stand-in for LogicNP.ShellObjects (DockingEdges, DragDockingEdges): written from LanraFen's calls.
using System;

namespace LogicNP.ShellObjects
{
    /// <summary>
    /// The screen edge an app bar is docked to.
    /// </summary>
    public enum DockingEdges
    {
        Left,
        Top,
        Right,
        Bottom
    }

    /// <summary>
    /// The edges the user may drag an app bar to.
    /// </summary>
    [Flags]
    public enum DragDockingEdges
    {
        None = 0,
        Left = 1,
        Top = 2,
        Right = 4,
        Bottom = 8
    }
}
