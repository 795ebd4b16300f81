/*
 * Derives CommandNames from its interface counterpart, adding no members.
 */
namespace LanraFen.Commands.Constants
{
    public class CommandNames : LanraFen.Commands.Interface.Constants.CommandNames
    {
        public CommandNames() : base()
        {
        }
    }
}
