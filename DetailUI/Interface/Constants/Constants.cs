/*
 * Derives a DetailUI class from the Infrastructure constants, adding no new members.
 */
using System.ComponentModel.Composition;
using LanraFen.Infrastructure.Interface.Constants;

namespace LanraFen.DetailUI.Interface.Constants
{
    public class Constants : LanraFen.Infrastructure.Interface.Constants.Constants
    {
    }
}
