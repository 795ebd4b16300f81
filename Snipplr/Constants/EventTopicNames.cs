/*
 * Exposes the shared interface event topic names under the Snipplr namespace, adding none.
 */
namespace LanraFen.Snipplr.Constants
{
    public class EventTopicNames : LanraFen.Snipplr.Interface.Constants.EventTopicNames
    {

    }
}
