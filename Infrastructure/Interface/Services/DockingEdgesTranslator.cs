/*
 * Two Translate overloads, picked by argument type, convert the docking edge in either direction.
 * Left, Top and Bottom map one-to-one. Every other value falls through to Right, so those four
 * edges survive a round trip unchanged.
 */
namespace LanraFen.Infrastructure.Interface.Services
{
    /// <summary>
    /// Converts between the docking edge kept in the settings and the app bar's own edge type.
    /// </summary>
    public static class DockingEdgesTranslator
    {
        #region Methods
        public static LogicNP.ShellObjects.DockingEdges Translate(LanraFen.Services.Interface.DockingEdges edge)
        {
            switch (edge)
            {
                case LanraFen.Services.Interface.DockingEdges.Left:
                    return LogicNP.ShellObjects.DockingEdges.Left;
                case LanraFen.Services.Interface.DockingEdges.Top:
                    return LogicNP.ShellObjects.DockingEdges.Top;
                case LanraFen.Services.Interface.DockingEdges.Bottom:
                    return LogicNP.ShellObjects.DockingEdges.Bottom;
                // Catch-all: Right, and any value not listed above (such as an out-of-range
                // integer cast to the enum), becomes Right instead of throwing.
                default:
                    return LogicNP.ShellObjects.DockingEdges.Right;
            }
        }

        public static LanraFen.Services.Interface.DockingEdges Translate(LogicNP.ShellObjects.DockingEdges edge)
        {
            switch (edge)
            {
                case LogicNP.ShellObjects.DockingEdges.Left:
                    return LanraFen.Services.Interface.DockingEdges.Left;
                case LogicNP.ShellObjects.DockingEdges.Top:
                    return LanraFen.Services.Interface.DockingEdges.Top;
                case LogicNP.ShellObjects.DockingEdges.Bottom:
                    return LanraFen.Services.Interface.DockingEdges.Bottom;
                // Mirrors the other overload: anything other than Left, Top or Bottom is reported
                // as Right.
                default:
                    return LanraFen.Services.Interface.DockingEdges.Right;
            }
        }
        #endregion
    }
}
