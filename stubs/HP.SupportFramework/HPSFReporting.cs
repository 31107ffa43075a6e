// Stand-in for the support framework's usage-report library: a sent report is written to
// HPSFReporting.txt in the temp folder (the event, then one line per property: type, index,
// value), so that a person or a test can read the last report afterwards.
using System.Collections.Generic;
using System.IO;

namespace HP.SupportFramework.HPSFReporting
{
    public enum EventToken { ReportUsage }

    public class _Property
    {
        public string Type { get; set; }
        public int Index { get; set; }
        public string Value { get; set; }
    }

    public class ApplicationData
    {
        internal readonly List<_Property> Properties = new List<_Property>();

        public void addProperty(_Property property)
        {
            Properties.Add(property);
        }
    }

    public class Reporting
    {
        public static readonly string ReportFile = Path.Combine(Path.GetTempPath(), "HPSFReporting.txt");

        public void sendReport(ApplicationData data, EventToken token)
        {
            List<string> lines = new List<string> { token.ToString() };
            foreach (_Property property in data.Properties)
                lines.Add(property.Type + " " + property.Index + " " + property.Value);
            File.WriteAllLines(ReportFile, lines);
        }
    }
}
