/*
 * Reads and writes per-user options as values under one current-user registry key held open for
 * the object's life, and checks a few shell and browser keys elsewhere in the registry. The
 * boolean options are stored as strings by SetValue and parsed back with a default when absent,
 * the dismissal flags as integers 1 or 0. The desktop icon, shell-extension and browser checks
 * open their own keys and treat a missing key or a failed open as a fixed answer.
 */
using System;
using Microsoft.Win32;


namespace ConsolePlugin
{
    public class UserSettings
    {
        /// <summary>
        /// Writable handle to the settings key; every property except the shell and browser checks
        /// goes through it, and DeleteAll replaces it.
        /// </summary>
        private RegistryKey m_mainKey = null;


        public UserSettings()
        {
            // CreateSubKey opens the key if it exists or creates it, and returns it writable, so a
            // first run starts with an empty key whose reads all fall to defaults.
            m_mainKey = Registry.CurrentUser.CreateSubKey(SettingsConstants.SettingsKey);
        }

        ~UserSettings()
        {
            m_mainKey.Close();
        }

        public bool ShredRecycle
        {
            get
            {
                // SetValue with a bool writes its string form, True or False, which bool.Parse
                // reads back; a missing value defaults to True here and in the other shred options
                // and RightClick.
                return bool.Parse((string)m_mainKey.GetValue(SettingsConstants.RecycleBin, bool.TrueString));
            }
            set
            {
                m_mainKey.SetValue(SettingsConstants.RecycleBin, value);
            }
        }

        public bool ShredTempFiles
        {
            get
            {
                return bool.Parse((string)m_mainKey.GetValue(SettingsConstants.TempSysFiles, bool.TrueString));
            }
            set
            {
                m_mainKey.SetValue(SettingsConstants.TempSysFiles, value);
            }
        }

        public bool ShredTempIntFiles
        {
            get
            {
                return bool.Parse((string)m_mainKey.GetValue(SettingsConstants.TempIntFiles, bool.TrueString));
            }
            set
            {
                m_mainKey.SetValue(SettingsConstants.TempIntFiles, value);
            }
        }

        public bool ShredCookies
        {
            get
            {
                return bool.Parse((string)m_mainKey.GetValue(SettingsConstants.Cookies, bool.TrueString));
            }
            set
            {
                m_mainKey.SetValue(SettingsConstants.Cookies, value);
            }
        }

        /// <summary>
        /// Shown means the icon's value in the hide-icons key is absent or zero; a missing key or a
        /// failed open also counts as shown.
        /// </summary>
        public bool DesktopIcon
        {
            get
            {
                RegistryKey key = null;
                try
                {
                    key = Registry.CurrentUser.OpenSubKey(SettingsConstants.HideDesktopIconsKey);
                }
                catch (Exception ex)
                {
                    return true;
                }

                if (key == null)
                {
                    return true;
                }

                // The value is read as a 32-bit integer; the setter below writes 1 to hide the
                // icon.
                Int32 keyValue = (Int32)key.GetValue(SettingsConstants.DesktopIconUUID, 0);

                key.Close();

                return (keyValue == 0);
            }
            set
            {
                RegistryKey key = null;
                try
                {
                    key = Registry.CurrentUser.CreateSubKey(SettingsConstants.HideDesktopIconsKey);
                }
                catch (Exception ex)
                {
                    return;
                }

                if (key == null)
                {
                    return;
                }

                // Showing deletes the value instead of writing 0; the false argument makes a
                // missing value no error, so showing twice does not throw.
                if (value)
                {
                    try
                    {
                        key.DeleteValue(SettingsConstants.DesktopIconUUID, false);
                    }
                    catch (Exception ex)
                    {
                        return;
                    }
                }
                else
                {
                    try
                    {
                        key.SetValue(SettingsConstants.DesktopIconUUID, 1);
                    }
                    catch (Exception ex)
                    {
                        return;
                    }
                }

                key.Close();
            }
        }

        public bool RightClick
        {
            get
            {
                return bool.Parse((string)m_mainKey.GetValue(SettingsConstants.RightClick, bool.TrueString));
            }
            set
            {
                m_mainKey.SetValue(SettingsConstants.RightClick, value);
            }
        }

        public bool ShredBrowser
        {
            get
            {
                // Unlike the shred options, this and VerifyPassword default to False.
                return bool.Parse((string)m_mainKey.GetValue(SettingsConstants.ShredBrowser, bool.FalseString));
            }
            set
            {
                m_mainKey.SetValue(SettingsConstants.ShredBrowser, value);
            }
        }

        public bool VerifyPassword
        {
            get
            {
                return bool.Parse((string)m_mainKey.GetValue(SettingsConstants.VerifyPW, bool.FalseString));
            }
            set
            {
                m_mainKey.SetValue(SettingsConstants.VerifyPW, value);
            }
        }

        public bool SSDNotificationDismissed
        {
            get
            {
                // Stored as an integer 1 or 0, not a string as for the other flags; only exactly 1
                // reads as dismissed.
                int dismissed = (int)m_mainKey.GetValue(SettingsConstants.SSDNotificationDismissed, 0);

                return dismissed == 1; 
            }
            set
            {
                m_mainKey.SetValue(SettingsConstants.SSDNotificationDismissed, value ? 1 : 0);
            }
        }

        public bool EPMNotificationDismissed
        {
            get
            {
                int dismissed = (int)m_mainKey.GetValue(SettingsConstants.EPMNotificationDismissed, 0);

                return dismissed == 1;
            }
            set
            {
                m_mainKey.SetValue(SettingsConstants.EPMNotificationDismissed, value ? 1 : 0);
            }
        }

        public bool DesktopIconRegistered
        {
            get
            {
                RegistryKey shellRootKey = null;
                RegistryKey shellKey = null;
                try
                {
                    // Opening the 64-bit view reads the machine hive's 64-bit registry even when
                    // this process runs as 32-bit, where plain LocalMachine would be redirected.
                    shellRootKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                    shellKey = shellRootKey.OpenSubKey(SettingsConstants.ApprovedShellExtensionsKey, false);
                }
                catch (Exception ex)
                {
                    return false;
                }

                if (shellKey == null)
                {
                    return false;
                }

                string clsId = string.Empty;
                try
                {
                    clsId = (string)shellKey.GetValue(SettingsConstants.DesktopIconUUID, string.Empty);
                }
                catch (Exception ex)
                {
                    return false;
                }

                shellKey.Close();

                // Registered means the approved-extensions key has a non-empty string value named
                // by the icon's identifier; its content is not checked.
                return clsId != string.Empty;
            }
        }


        public bool IE11Installed
        {
            get
            {
                RegistryKey ieKey = null;
                try
                {
                    // Opened read-only through the default view of the machine hive.
                    ieKey = Registry.LocalMachine.OpenSubKey(SettingsConstants.InternetExplorerKey, false);
                }
                catch (Exception ex)
                {
                    return false;
                }

                if (ieKey == null)
                {
                    return false;
                }

                string fullVersion = string.Empty;
                try
                {
                    fullVersion = (string)ieKey.GetValue(SettingsConstants.Version, string.Empty);
                }
                catch (Exception ex)
                {
                    ieKey.Close();
                    return false;
                }

                ieKey.Close();

                //	Get the primary version
                int dotIndex = fullVersion.IndexOf('.');
                if (dotIndex <= 0)
                {
                    return false;
                }
                int primaryVersion = Convert.ToInt32(fullVersion.Substring(0, dotIndex));

                //	Check for IE11
                if (primaryVersion >= 11)
                {
                    return true;
                }

                return false;
            }
        }

        public void DeleteAll()
        {
            // The held handle is closed before the key is deleted and then reopened empty, so the
            // object stays usable and later reads return their defaults.
            m_mainKey.Close();
            Registry.CurrentUser.DeleteSubKey(SettingsConstants.SettingsKey);
            m_mainKey = Registry.CurrentUser.CreateSubKey(SettingsConstants.SettingsKey);
        }
    }
}
