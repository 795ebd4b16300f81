/*
 * Context menu strip that, while marked docked, places its native window directly through
 * SetWindowPos instead of the normal WinForms bounds logic.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;

namespace LanraFen.UI.Controls
{
    public class AppBarContextMenuStrip : ContextMenuStrip
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool SetWindowPos(
            IntPtr hWnd,           // window handle
            IntPtr hWndInsertAfter,    // placement-order handle
            int X,         // horizontal position
            int Y,         // vertical position
            int Width,         // width
            int Height,        // height
            uint uFlags);           // window positioning flags

        public bool IsDocked;

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Flags 0x0010 and 0x0004 are the Win32 SWP_NOACTIVATE and SWP_NOZORDER, so the menu
            // moves without taking focus and the zero insert-after handle is ignored.
            if (IsDocked)
                SetWindowPos(Handle, IntPtr.Zero, x, y, width, height, 0x0010 | 0x0004);
            else
                base.SetBoundsCore(x, y, width, height, specified);
        }
    }
}
