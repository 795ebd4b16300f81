namespace LanraFen.Commands.Interface.Constants
{
    /// <summary>
    /// Class which defines the names being used for <see cref="ApplicationCommand"/>s raised
    /// by the <c>Commands</c> module
    /// </summary>
    public class CommandNames : Infrastructure.Interface.Constants.CommandNames
    {
    }
}
