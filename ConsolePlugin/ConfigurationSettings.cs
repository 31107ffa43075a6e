using Microsoft.Win32;

namespace ConsolePlugin
{
    /// <summary>
    /// Read-only view of values in the product's root key.
    /// </summary>
    public class ConfigurationSettings
    {
        RegistryKey m_mainKey;

        public ConfigurationSettings()
        {
            // OpenSubKey returns null when the key is absent, and every getter below then throws.
            m_mainKey = Registry.LocalMachine.OpenSubKey(@"Software\MellaDor\File Sanitizer");
            
        }
        ~ConfigurationSettings()
        {
            if (m_mainKey != null)
                m_mainKey.Close();
        }

        public string InstallLocation
        {
            // Each getter returns an empty string when the value is missing.
            get { return (string)m_mainKey.GetValue("InstallLocation", string.Empty); }
        }
        public string ExternalDrives
        {
            get { return (string)m_mainKey.GetValue("External", string.Empty); }
        }
        public string MagneticDrives
        {
            get { return (string)m_mainKey.GetValue("Magnetic", string.Empty); }
        }
        public string SSDDrives
        {
            get { return (string)m_mainKey.GetValue("SSD", string.Empty); }
        }

    }
}
