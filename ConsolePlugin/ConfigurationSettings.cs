/*
 * Reads install and drive settings from a registry key under HKEY_LOCAL_MACHINE, opened read-only
 * once in the constructor; each property returns the stored string, or an empty string when the
 * value is missing.
 */
using Microsoft.Win32;

namespace ConsolePlugin
{
    public class ConfigurationSettings
    {
        RegistryKey m_mainKey;

        public ConfigurationSettings()
        {
            // OpenSubKey returns null when the key does not exist, which is why the finalizer
            // checks it.
            m_mainKey = Registry.LocalMachine.OpenSubKey(SettingsConstants.ConfigurationKey);
            
        }
        ~ConfigurationSettings()
        {
            if (m_mainKey != null)
                m_mainKey.Close();
        }

        public string InstallLocation
        {
            get { return (string)m_mainKey.GetValue(SettingsConstants.InstallLocation, string.Empty); }
        }
        public string ExternalDrives
        {
            get { return (string)m_mainKey.GetValue(SettingsConstants.External, string.Empty); }
        }
        public string MagneticDrives
        {
            get { return (string)m_mainKey.GetValue(SettingsConstants.Magnetic, string.Empty); }
        }
        public string SSDDrives
        {
            get { return (string)m_mainKey.GetValue(SettingsConstants.SSD, string.Empty); }
        }

    }
}
