using LanraFen.Infrastructure.Interface.Constants;

namespace LanraFen.Services.File.Interface.Constants
{
    /// <summary>
    /// Adds no topics yet; inherited topics stay reachable through this type. The base needs its
    /// namespace path because the bare name means this class.
    /// </summary>
    public class EventTopicNames : Infrastructure.Interface.Constants.EventTopicNames
    {
    }
}
