/*
 * Checks which messages CoreShredderHandler and the setup plug-in's ApplyCommand send to the core,
 * by reading the log file named in CORESHREDDER_LOG, and how both report a core that is not
 * running.
 */
using System;
using System.IO;
using ConsolePlugin;
using DigitalPersona.Application.SDK.Plugin.SecuritySetup;
using SecuritySetupPlugin;
using Xunit;

namespace Shredder.Tests
{
    /// <summary>
    /// Runs against the user32 stand-in: the core runs while CORESHREDDER_LOG names the file it records messages in.
    /// </summary>
    public class CoreProcessTests : IDisposable
    {
        private const string CoreLog = "CORESHREDDER_LOG";
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own empty temp log and
        /// sets the variable before acting.
        /// </summary>
        private readonly string m_log = Path.GetTempFileName();

        public CoreProcessTests()
        {
            Environment.SetEnvironmentVariable(CoreLog, m_log);
        }

        /// <summary>
        /// Clears the variable so it does not carry into other tests, then removes the log.
        /// </summary>
        public void Dispose()
        {
            Environment.SetEnvironmentVariable(CoreLog, null);
            File.Delete(m_log);
        }

        [Fact]
        public void ShredNowSendsItsIdWithoutTextThenTheClosingMessage()
        {
            Assert.True(new CoreShredderHandler().shredNow());
            // Each line holds 12, the message id, then the text or (none); shredNow sends its id
            // without text, then a closing message with id 0 and the text CORESHREDDER.
            Assert.Equal(new[] { "12 " + 0xBABE20 + " (none)", "12 0 CORESHREDDER" }, File.ReadAllLines(m_log));
        }

        [Fact]
        public void InstallFFPluginSendsItsTextArgument()
        {
            Assert.True(new CoreShredderHandler().installFFPlugin());
            Assert.Equal("12 " + 0xBABE05 + " InstallFFBho", File.ReadAllLines(m_log)[0]);
        }

        [Fact]
        public void WithNoCoreRunningACommandReturnsFalseAndSendsNothing()
        {
            // With the variable cleared no core is found, so the command returns false and the log
            // stays empty.
            Environment.SetEnvironmentVariable(CoreLog, null);
            Assert.False(new CoreShredderHandler().bleachNow());
            Assert.Empty(File.ReadAllText(m_log));
        }

        [Fact]
        public void ApplyCommandAsksTheCoreToShowTheIconAndNeedsEnrollment()
        {
            IPluginStatus status = new Plugin().Status;
            status.ApplyCommand.Execute(null);

            // A successful apply still leaves the status at EnrollmentRequired, with the enabled
            // text as its description.
            Assert.Equal(PluginStatusType.EnrollmentRequired, status.Type);
            Assert.Equal("Shredder is enabled.", status.Description);
            Assert.Equal("12 " + 0xBABE18 + " (none)", File.ReadAllLines(m_log)[0]);
        }

        [Fact]
        public void ApplyCommandGivesErrorWhenTheCoreIsAbsent()
        {
            Environment.SetEnvironmentVariable(CoreLog, null);
            IPluginStatus status = new Plugin().Status;
            status.ApplyCommand.Execute(null);

            Assert.Equal(PluginStatusType.Error, status.Type);
            Assert.Equal("ValroNia not responding or not running.", status.Description);
        }
    }
}
