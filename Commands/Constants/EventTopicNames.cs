/*
 * Derives EventTopicNames from its interface counterpart, adding no members.
 */
namespace LanraFen.Commands.Constants
{
    public class EventTopicNames : LanraFen.Commands.Interface.Constants.EventTopicNames
    {
        public EventTopicNames()
            : base()
        {
        }
    }
}
