using System.Collections.Generic;
using LanraFen.Services.Interface;

namespace LanraFen.Services
{
    /// <summary>
    /// The settings pages by name, kept in the order they were registered (the order the settings
    /// dialog lists them). Registering a name again replaces its page in place.
    /// </summary>
    public class AdvancedSettingsProviderService : IAdvancedSettingsProviderService
    {
        #region Fields
        private List<string> _Keys = new List<string>();
        private Dictionary<string, IAdvancedSettingsProvider> _Providers = new Dictionary<string, IAdvancedSettingsProvider>();
        #endregion

        #region Methods
        public void RegisterProvider(string providerName, IAdvancedSettingsProvider provider)
        {
            if (!_Providers.ContainsKey(providerName))
                _Keys.Add(providerName);
            _Providers[providerName] = provider;
        }

        public List<IAdvancedSettingsProvider> GetProviders()
        {
            return _Keys.ConvertAll(key => _Providers[key]);
        }

        public List<string> GetKeys()
        {
            return new List<string>(_Keys);
        }

        /// <summary>
        /// The page registered under the name, or null.
        /// </summary>
        public IAdvancedSettingsProvider GetProvider(string providerName)
        {
            IAdvancedSettingsProvider provider;
            _Providers.TryGetValue(providerName, out provider);
            return provider;
        }
        #endregion
    }
}
