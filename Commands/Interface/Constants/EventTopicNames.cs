namespace LanraFen.Commands.Interface.Constants
{
    /// <summary>
    /// Class which defines the names being used for <see cref="IApplicationEvent"/>s raised
    /// by the <c>Commands</c> module
    /// </summary>
    public class EventTopicNames : Infrastructure.Interface.Constants.EventTopicNames
    {
    }
}
