/*
 * Shell command name class; it inherits every name unchanged and adds none.
 */
using LanraFen.Infrastructure.Interface.Constants;

namespace LanraFen.Infrastructure.Shell.Constants
{
    public class CommandNames : LanraFen.Infrastructure.Interface.Constants.CommandNames
    {
    }
}
