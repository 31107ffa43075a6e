using System;
using DigitalPersona.Application.SDK.Plugin.SecuritySetup;
using DigitalPersona.Application.SDK.Site.SecuritySetup;
using SecuritySetupPlugin.Model;
using SecuritySetupPlugin.Properties;
using ConsolePlugin;

namespace SecuritySetupPlugin
{
    /// <summary>
    /// Implements a plugin of the Security Setup wizard.
    /// </summary>
    public class Plugin : IPlugin
    {
        /// <summary>
        /// The Id getter always returns this value, so the wizard sees the same identifier on every
        /// read.
        /// </summary>
        Guid _id = new Guid("5668C32C-F936-48EB-85B8-3A269953C7DB");
        ISecuritySetupSite _site;
        IPluginModel _pluginModel;
        PluginStatus _pluginStatus = new PluginStatus();

        /// <summary>
        /// Creates a new <see cref="Plugin"/>.
        /// </summary>
        public Plugin () {
        }       

        /// <summary>
        /// Gets the identifier of this plugin which indicates where the plugin
        /// will be installed in the security setup wizard.
        /// </summary>
        public Guid Id {
            get {
                    return _id;
             }
        }
        
        /// <summary>
        /// Gets the display name of this plugin.
        /// </summary>
        public string DisplayName {
            get { return Resources.Plugin_DisplayName; }
        }

        /// <summary>
        /// Gets the site interface for this plugin
        /// </summary>
        public ISecuritySetupSite Site { private get { return _site; } set { _site = value; } }

        /// <summary>
        /// returns the Pages for this plugin
        /// </summary>
        public IPage[] Pages {
            get {
                    // Each read builds a new page and view model, but all of them share the one
                    // model cached in PluginModel, so busy and authenticated state carry over
                    // between reads.
                    return new IPage[] { new PluginPage(PluginModel) };
            }
        }

        /// <summary>
        /// returns the IPluginStatus instance for this plugin
        /// </summary>
        public IPluginStatus Status {
            get { return _pluginStatus;}
        }

        IPluginModel PluginModel {
            get {
                // The model is created on first use and then reused. Site must be assigned before
                // Pages is first read; otherwise the next line throws.
                if(_pluginModel == null)
                {
                    if(Site == null)
                    {
                        throw new ArgumentNullException("_site must be set first");
                    }
                    _pluginModel = new PluginModel(Site);
                }
                return _pluginModel;
            }
        }
    }
}
