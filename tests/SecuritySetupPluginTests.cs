/*
 * Checks the setup plug-in's fixed id, its display name from resources, and that Status returns
 * the same object each time, holding its description from before any apply.
 */
using System;
using DigitalPersona.Application.SDK.Plugin.SecuritySetup;
using SecuritySetupPlugin;
using Xunit;

namespace Shredder.Tests
{
    public class PluginTests
    {
        [Fact]
        public void PluginGivesItsIdNameFromResourcesAndOneStatus()
        {
            Plugin plugin = new Plugin();

            Assert.Equal(new Guid("5668C32C-F936-48EB-85B8-3A269953C7DB"), plugin.Id);
            Assert.Equal("Shredder", plugin.DisplayName);
            IPluginStatus status = plugin.Status;
            Assert.Same(status, plugin.Status);
            Assert.Equal("ApplyCommand Error", status.Description);
        }
    }
}
