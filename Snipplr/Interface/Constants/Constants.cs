namespace LanraFen.Snipplr.Interface.Constants
{
    /// <summary>
    /// Class which defines miscellaneous other constant values of use to the
    /// <c>Snipplr</c> module
    /// </summary>
    public class Constants : Infrastructure.Interface.Constants.Constants
    {
    }
}
