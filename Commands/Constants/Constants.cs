/*
 * Derives Constants from its interface counterpart, adding no members of its own.
 */
namespace LanraFen.Commands.Constants
{
    public class Constants : LanraFen.Commands.Interface.Constants.Constants
    {
        public Constants() : base()
        {
        }
    }
}
