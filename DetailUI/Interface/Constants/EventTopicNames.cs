/*
 * Derives a DetailUI class from the Infrastructure event topic names, adding nothing.
 */
using System.ComponentModel.Composition;
using LanraFen.Infrastructure.Interface.Constants;

namespace LanraFen.DetailUI.Interface.Constants
{
    public class EventTopicNames : LanraFen.Infrastructure.Interface.Constants.EventTopicNames
    {
    }
}
