using LanraFen.DetailUI.Interface.Constants;

namespace LanraFen.DetailUI.Constants
{
    /// <summary>
    /// Defines the commands supplied by this module.
    /// </summary>
    public class CommandNames : LanraFen.DetailUI.Interface.Constants.CommandNames
    {

    }
}
