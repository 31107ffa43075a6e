/*
 * Stores one schedule group's trigger type and date and time parts in its own registry subkey
 * under HKEY_LOCAL_MACHINE, named by appending the group to the schedule settings key. Each
 * property reads or writes that open key and falls back to a SettingsConstants default when a
 * value is absent. DeleteAll wipes the group by recreating the key.
 */
using Microsoft.Win32;

namespace ConsolePlugin
{
    public class Scheduler
    {
        /// <summary>
        /// Full key path, kept so DeleteAll can delete and recreate the same subkey.
        /// </summary>
        public string groupKeyName;
        RegistryKey m_mainKey;

        public Scheduler(string group)
        {
            groupKeyName = SettingsConstants.ScheduleSettingsKey + group;
            m_mainKey = Registry.LocalMachine.CreateSubKey(groupKeyName);
        }
        ~Scheduler()
        {
            m_mainKey.Close();
        }

        /// <summary>
        /// A group with no stored trigger reads as TriggerType_Never.
        /// </summary>
        public string TriggerType
        {
            get { return (string)m_mainKey.GetValue(SettingsConstants.TriggerType, SettingsConstants.TriggerType_Never); }
            set { m_mainKey.SetValue(SettingsConstants.TriggerType, value); }
        }
        /// <summary>
        /// SetValue stores an int as a DWORD and GetValue returns it boxed as int, so the cast
        /// matches the values these setters write.
        /// </summary>
        public int CommonHour
        {
            get { return (int)m_mainKey.GetValue(SettingsConstants.CommonHour, SettingsConstants.CommonHour_Default); }
            set { m_mainKey.SetValue(SettingsConstants.CommonHour, value); }
        }
        public int CommonMinute
        {
            get { return (int)m_mainKey.GetValue(SettingsConstants.CommonMinute, SettingsConstants.CommonMinute_Default); }
            set { m_mainKey.SetValue(SettingsConstants.CommonMinute, value); }
        }
        public int OnceYear
        {
            get { return (int)m_mainKey.GetValue(SettingsConstants.OnceYear, SettingsConstants.OnceYear_Default); }
            set { m_mainKey.SetValue(SettingsConstants.OnceYear, value); }
        }
        public int OnceMonth
        {
            get { return (int)m_mainKey.GetValue(SettingsConstants.OnceMonth, SettingsConstants.OnceMonth_Default); }
            set { m_mainKey.SetValue(SettingsConstants.OnceMonth, value); }
        }
        public int OnceDay
        {
            get { return (int)m_mainKey.GetValue(SettingsConstants.OnceDay, SettingsConstants.OnceDay_Default); }
            set { m_mainKey.SetValue(SettingsConstants.OnceDay, value); }
        }
        public int WeeklyDayOfWeek
        {
            get { return (int)m_mainKey.GetValue(SettingsConstants.WeeklyDayOfWeek, SettingsConstants.WeeklyDayOfWeek_Default); }
            set { m_mainKey.SetValue(SettingsConstants.WeeklyDayOfWeek, value); }
        }
        public int MonthlyWeekNumber
        {
            get { return (int)m_mainKey.GetValue(SettingsConstants.MonthlyWeekNumber, SettingsConstants.MonthlyWeekNumber_Default); }
            set { m_mainKey.SetValue(SettingsConstants.MonthlyWeekNumber, value); }
        }
        /// <summary>
        /// Closes the handle first, then deletes and recreates the subkey so every property reads
        /// its default again and setters still have an open key.
        /// </summary>
        public void DeleteAll()
        {
            m_mainKey.Close();
            Registry.LocalMachine.DeleteSubKey(groupKeyName);
            m_mainKey = Registry.LocalMachine.CreateSubKey(groupKeyName);
        }
    }
}
