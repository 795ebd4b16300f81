/*
 * Empty subclass bringing infrastructure EventTopicNames into this namespace.
 */
namespace LanraFen.Services.Interface.Constants
{
    public class EventTopicNames : LanraFen.Infrastructure.Interface.Constants.EventTopicNames
    {
    }
}
