/*
 * Ordinal license states; these values are not the library's flag bits.
 */
namespace LanraFen.Infrastructure.Library.Services
{
    public enum LicenseStatus
    {
        Demo = 0,
        DemoExpired = 1,
        Permanent = 2,
        Invalid = 3
    }
}
