/*
 * Holds the page data a plugin host reads through IPageInformation: branding and icon images, a
 * learn-more command, a version string and a clickable icon, each a plain settable auto-property
 * with no checks.
 */
using System;
using System.Windows.Input;
using System.Windows.Media;
using DigitalPersona.Application.SDK.Plugin;

namespace ConsolePlugin
{
    class PageInformation : IPageInformation
    {
        #region Interface Members

        public ImageSource Branding
        {
            get;
            set;
        }

        public ImageSource Icon
        {
            get;
            set;
        }

        public ICommand LearnMore
        {
            get;
            set;
        }

        public String Version
        {
            get;
            set;
        }

        public IClickableIcon CustomIcon
        {
            get;
            set;
        }

        #endregion
    }
}
