/*
 * Keeps administrator shred options in a registry key under HKEY_LOCAL_MACHINE, opened or created
 * when the object is built. Four switches are stored as "True"/"False" text and two folder lists
 * as "|"-joined strings, with each property reading or writing the one open key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace ConsolePlugin
{
    public class AdminSettings
    {
        RegistryKey m_mainKey;

        public AdminSettings()
        {
            m_mainKey = Registry.LocalMachine.CreateSubKey(SettingsConstants.SettingsKey);
        }
        /// <summary>
        /// Closes the registry handle when the object is finalized.
        /// </summary>
        ~AdminSettings()
        {
            m_mainKey.Close();
        }

        /// <summary>
        /// SetValue stores a bool as its ToString text, which the getter parses back; a missing
        /// value reads as TrueString, so an unset switch counts as on.
        /// </summary>
        public bool ShredRecycle
        {
            get { return Boolean.Parse((string)m_mainKey.GetValue(SettingsConstants.RecycleBin, Boolean.TrueString)); }
            set { m_mainKey.SetValue(SettingsConstants.RecycleBin, value); }
        }
        public bool ShredTempFiles
        {
            get { return Boolean.Parse((string)m_mainKey.GetValue(SettingsConstants.TempSysFiles, Boolean.TrueString)); }
            set { m_mainKey.SetValue(SettingsConstants.TempSysFiles, value); }
        }
        public bool ShredTempIntFiles
        {
            get { return Boolean.Parse((string)m_mainKey.GetValue(SettingsConstants.TempIntFiles, Boolean.TrueString)); }
            set { m_mainKey.SetValue(SettingsConstants.TempIntFiles, value); }
        }
        public bool ShredCookies
        {
            get { return Boolean.Parse((string)m_mainKey.GetValue(SettingsConstants.Cookies, Boolean.TrueString)); }
            set { m_mainKey.SetValue(SettingsConstants.Cookies, value); }
        }

        /// <summary>
        /// Closes the handle before deleting the key, then recreates it so later calls still have
        /// an open key and read the defaults.
        /// </summary>
        public void DeleteAll()
        {
            m_mainKey.Close();
            Registry.LocalMachine.DeleteSubKey(SettingsConstants.SettingsKey);
            m_mainKey = Registry.LocalMachine.CreateSubKey(SettingsConstants.SettingsKey);
        }

        /// <summary>
        /// For example {"C:\A", "D:\B"} is stored as "C:\A|D:\B"; reading splits on "|" and drops
        /// empty pieces, so a missing value yields an empty list.
        /// </summary>
        public List<string> ShredList
        {
            get
            {
                string s = (string)m_mainKey.GetValue(SettingsConstants.ShredList, String.Empty);
                string[] retn = s.Split(new string[1] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                return new List<string>(retn);                
            }

            set
            {
                string value_list_string = string.Join("|", value);
                m_mainKey.SetValue(SettingsConstants.ShredList, value_list_string);
            }
        }

        public List<string> NeverShredList
        {
            get
            {
                string s = (string)m_mainKey.GetValue(SettingsConstants.NeverShredList, String.Empty);
                string[] retn = s.Split(new string[1] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                return new List<string>(retn);
            }

            set
            {
                string value_list_string = string.Join("|", value);
                m_mainKey.SetValue(SettingsConstants.NeverShredList, value_list_string);
            }
        }


    }


}
