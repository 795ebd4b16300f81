namespace LanraFen.Infrastructure.Interface.Constants
{
    /// <summary>
    /// Base of the command name classes of every part; the commands are named where they are used.
    /// </summary>
    public class CommandNames
    {
    }
}
