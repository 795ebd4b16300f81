/*
 * Defines the detail shell: main toolstrip, tree style, status text, and set-only read-only and
 * edit flags.
 */
using System.Windows.Forms;
using LanraFen.Services.Interface;

namespace LanraFen.DetailUI
{
    public interface IDetailShell
    {
        ToolStrip MainToolStrip { get; }
        TreeControlStyles TreeStyle { get; set; }
        string StatusMessage { get; set; }
        bool ReadOnly { set; }
        bool Edit { set; }
    }
}
