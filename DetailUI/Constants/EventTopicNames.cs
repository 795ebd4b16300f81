/*
 * Exposes the shared event topic names here, adding none.
 */
namespace LanraFen.DetailUI.Constants
{
    public class EventTopicNames : Interface.Constants.EventTopicNames
    {
    }
}
