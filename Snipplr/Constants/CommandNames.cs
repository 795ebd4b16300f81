/*
 * Exposes the shared interface command-name constants under the Snipplr namespace, adding none.
 */
namespace LanraFen.Snipplr.Constants
{
    public class CommandNames : LanraFen.Snipplr.Interface.Constants.CommandNames
    {

    }
}
