/*
 * Named text sizes; Medium comes first, so it is the default value of any unset TextSize field.
 */
namespace LanraFen.Services.Interface
{
    public enum TextSize
    {
        Medium,
        Largest,
        Larger,
        Smaller,
        Smallest
    }
}
