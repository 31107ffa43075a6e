using Microsoft.Win32;

namespace ConsolePlugin
{
    /// <summary>
    /// One scheduler's settings, stored under Scheduler\&lt;group&gt; so that several groups stay
    /// apart.
    /// </summary>
    public class Scheduler
    {
        public string groupKeyName;
        RegistryKey m_mainKey;

        public Scheduler(string group)
        {
            // groupKeyName is kept so DeleteAll can delete and recreate this same subkey.
            groupKeyName = @"Software\MellaDor\File Sanitizer\Scheduler\" + group;
            m_mainKey = Registry.LocalMachine.CreateSubKey(groupKeyName);
        }
        ~Scheduler()
        {
            m_mainKey.Close();
        }

        public string TriggerType
        {
            // "Never" is the default when no trigger type has been stored.
            get { return (string)m_mainKey.GetValue("TriggerType", "Never"); }
            set { m_mainKey.SetValue("TriggerType", value); }
        }
        public int CommonHour
        {
            // Values are written as int and cast back with (int); a value of another registry type
            // under the same name would make the cast throw.
            get { return (int)m_mainKey.GetValue("CommonHour", 2); }
            set { m_mainKey.SetValue("CommonHour", value); }
        }
        public int CommonMinute
        {
            get { return (int)m_mainKey.GetValue("CommonMinute", 0); }
            set { m_mainKey.SetValue("CommonMinute", value); }
        }
        public int OnceYear
        {
            // The defaults only apply when the value is missing; together they give 2:00, 2
            // January 2000.
            get { return (int)m_mainKey.GetValue("OnceYear", 2000); }
            set { m_mainKey.SetValue("OnceYear", value); }
        }
        public int OnceMonth
        {
            get { return (int)m_mainKey.GetValue("OnceMonth", 1); }
            set { m_mainKey.SetValue("OnceMonth", value); }
        }
        public int OnceDay
        {
            get { return (int)m_mainKey.GetValue("OnceDay", 2); }
            set { m_mainKey.SetValue("OnceDay", value); }
        }
        public int WeeklyDayOfWeek
        {
            get { return (int)m_mainKey.GetValue("WeeklyDayOfWeek", 2); }
            set { m_mainKey.SetValue("WeeklyDayOfWeek", value); }
        }
        public int MonthlyWeekNumber
        {
            get { return (int)m_mainKey.GetValue("MonthlyWeekNumber", 1); }
            set { m_mainKey.SetValue("MonthlyWeekNumber", value); }
        }
        /// <summary>
        /// Closes, deletes and recreates the group key so every property falls back to its default.
        /// </summary>
        public void DeleteAll()
        {
            m_mainKey.Close();
            Registry.LocalMachine.DeleteSubKey(groupKeyName);
            m_mainKey = Registry.LocalMachine.CreateSubKey(groupKeyName);
        }
    }
}
