namespace LanraFen.Snipplr.Interface.Constants
{
    /// <summary>
    /// Class which defines the names being used for events raised
    /// by the <c>Snipplr</c> module
    /// </summary>
    public class EventTopicNames : Infrastructure.Interface.Constants.EventTopicNames
    {
    }
}
