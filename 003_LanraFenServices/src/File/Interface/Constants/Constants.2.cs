namespace LanraFen.Services.File.Interface.Constants
{
    /// <summary>
    /// Adds no constants yet; inherited values stay reachable through this type. The base needs its
    /// namespace path because the bare name means this class.
    /// </summary>
    public class Constants : Infrastructure.Interface.Constants.Constants
    {
    }
}
