using LanraFen.Infrastructure.Interface.Constants;

namespace LanraFen.Services.File.Interface.Constants
{
    /// <summary>
    /// Adds no names yet; inherited names stay reachable through this type. The base needs its
    /// namespace path because the bare name means this class.
    /// </summary>
    public class CommandNames : Infrastructure.Interface.Constants.CommandNames
    {
    }
}
