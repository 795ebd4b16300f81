/*
 * Derives a DetailUI class from the Infrastructure command names, adding no members.
 */
using LanraFen.Infrastructure.Interface.Constants;

namespace LanraFen.DetailUI.Interface.Constants
{
    public class CommandNames :LanraFen.Infrastructure.Interface.Constants.CommandNames
    {
    }
}
