/*
 * Declares loading and saving of the whole SnipItConfig as one object.
 */
namespace LanraFen.Services.Interface
{
    public interface IConfigurationService
    {
        SnipItConfig GetConfiguration();

        void SaveConfiguration(SnipItConfig config);
    }
}
