using System;

namespace LanraFen.Services.Interface
{
    /// <summary>
    /// The styles of the bar and the Snippet Explorer. The value is stored in the settings, so keep
    /// the order; Navigator, the first, is the default of a new configuration.
    /// </summary>
    public enum TreeControlStyles
    {
        Navigator,
        MediaPlayerBlue_Light,
        MediaPlayerBlue_Dark,
        MediaPlayerOrange_Light,
        MediaPlayerOrange_Dark,
        MediaPlayerPurple_Light,
        MediaPlayerPurple_Dark,
        Office2003_Light,
        Office2003_Dark,
        Office2007_Blue_Light,
        Office2007_Blue_Dark,
        Office2007_Silver_Light,
        Office2007_Silver_Dark,
        Office2007_Black_Light,
        Office2007_Black_Dark,
        IDE,
        IDEServer,
        Blue,
        BlueServer,
        WhiteReport,
        GreyReport,
        Green,
        GreenServer,
        ExplorerDark,
        ExplorerLight,
        WhidbeyDark,
        WhidbeyLight,
        Dashboard,
        WindowsXP,
        White,
        SnipIt,
        Office2007Black,
        VS2005Black,
        Office2007Blue,
        Desert,
        Office2003,
        Office2007Silver,
        Autumn,
        VS2005,
        VS2008,
        OtherOptions,
        VS2010Light,
        VS2010Dark,
        Office2007,
        KtwoB,
        VS2005Dock,
        VS2005Doc,
        VS2003Dock,
        VS2003Doc,
        OfficeDock,
        OfficeDoc,
        OfficeXPDock,
        OfficeXPDoc,
        Schema
    }

    /// <summary>
    /// The screen edge the bar is docked to.
    /// </summary>
    public enum DockingEdges
    {
        Left,
        Top,
        Right,
        Bottom
    }

    /// <summary>
    /// Modifiers of a global hotkey, with the values of the Win32 MOD_ flags.
    /// </summary>
    [Flags]
    public enum ModifierKeys
    {
        None = 0,
        Alt = 1,
        Control = 2,
        Shift = 4,
        Win = 8
    }

    /// <summary>
    /// How serious a handled exception is; a fatal one ends the program.
    /// </summary>
    public enum ExceptionLevels
    {
        Error,
        Fatal
    }
}
