/*
 * Declares pluggable settings pages: each provider loads from and saves to a SnipItConfig,
 * supplies its own UserControl, and reports errors and changes, while the service registers
 * providers by name and lists or returns them.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace LanraFen.Services.Interface
{
    public interface IAdvancedSettingsProvider
    {
        void LoadConfig(SnipItConfig config);
        void SaveConfig(SnipItConfig config);
        bool HasErrors { get; }
        UserControl GetControl();
        bool WasChanged { get; }
    }

    public interface IAdvancedSettingsProviderService
    {
        void RegisterProvider(string providerName, IAdvancedSettingsProvider provider);
        List<IAdvancedSettingsProvider> GetProviders();
        List<string> GetKeys();
        IAdvancedSettingsProvider GetProvider(string providerName);
    }
}
