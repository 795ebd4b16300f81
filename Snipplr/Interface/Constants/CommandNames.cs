namespace LanraFen.Snipplr.Interface.Constants
{
    /// <summary>
    /// Class which defines the names being used for commands raised
    /// by the <c>Snipplr</c> module
    /// </summary>
    public class CommandNames : Infrastructure.Interface.Constants.CommandNames
    {
    }
}
