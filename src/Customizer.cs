/*
 * Chooses one branding variant from the "OEM" app setting and exposes that variant's names,
 * resource URIs and images as static properties. The static constructor runs before the first
 * member access, so every property sees the same choice for the life of the process. The string
 * properties each switch on that choice. The image properties build bitmaps from the pack URIs,
 * and WebsiteCommandName formats a localized string with the manufacturer name.
 */
using System;
using System.Configuration;
using Microsoft.Win32;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Maestro.Interface
{
    public static class Customizer
    {
        public enum OEM
        {
            Brain,
            Pridarix,
            XBar
        }

        /// <summary>
        /// Readonly field that is assigned only in the static constructor.
        /// </summary>
        private static readonly OEM Oem;

        static Customizer()
        {
            // The default is set first, so a missing key or any unrecognised value leaves the
            // first enum member selected.
            Oem = OEM.Brain;
            if (ConfigurationManager.AppSettings.AllKeys.Contains("OEM"))
            {
                // Lower-casing makes the match case-insensitive, so "XBAR" becomes "xbar" and
                // selects XBar. No case exists for the default member; any such value falls
                // through and keeps it.
                switch (ConfigurationManager.AppSettings["OEM"].ToLower())
                {
                    case "pridarix":
                        Oem = OEM.Pridarix;
                        break;
                    case "xbar":
                        Oem = OEM.XBar;
                        break;
                }
            }
        }

        public static string LogoResource
        {
            get
            {
                // The default branch serves the first enum member along with any other value of
                // the field.
                switch (Oem)
                {
                    case OEM.Pridarix:
                        // Pack URIs resolve to images built into the Maestro.Interface assembly; a
                        // renamed file breaks only the image properties that load it.
                        return "pack://application:,,,/Maestro.Interface;component/Image/background/PRIDARIX_logo.png";
                    case OEM.XBar:
                        return "pack://application:,,,/Maestro.Interface;component/Image/background/XBAR_logo.png";
                    default:
                        return "pack://application:,,,/Maestro.Interface;component/Image/background/BRAIN_logo.png";
                }
            }
        }

        public static string Manufacturer
        {
            get
            {
                switch (Oem)
                {
                    case OEM.Pridarix:
                        return "pridaRix";
                    case OEM.XBar:
                        return "Teldato 3D";
                    default:
                        return "Rotorworks";
                }
            }
        }

        public static string ProductName
        {
            get
            {
                switch (Oem)
                {
                    case OEM.Pridarix:
                        return "pridaRix";
                    case OEM.XBar:
                        return "Xbar";
                    default:
                        return "BRAIN";
                }
            }
        }

        public static string Website
        {
            get
            {
                switch (Oem)
                {
                    case OEM.Pridarix:
                        return "http://www.partner-one.example";
                    case OEM.XBar:
                        return "http://www.partner-two.example";
                    default:
                        return "http://www.rotorworks.example";
                }
            }
        }

        public static string IconBarResource
        {
            get
            {
                switch (Oem)
                {
                    case OEM.Pridarix:
                        return "pack://application:,,,/Maestro.Interface;component/Image/background/Icon bar_Pridarix.png";
                    case OEM.XBar:
                        return "pack://application:,,,/Maestro.Interface;component/Image/background/Icon bar_Xbar.png";
                    default:
                        return "pack://application:,,,/Maestro.Interface;component/Image/background/Icon bar.png";
                }
            }
        }

        public static ImageSource IconBar
        {
            // Every read creates a new BitmapImage, so callers never share one instance.
            get { return new BitmapImage(new Uri(IconBarResource)); }
        }
        
        public static string WebsiteCommandName
        {
            // The localized Website resource is used as a format string, with Manufacturer as its
            // only argument.
            get { return string.Format(Resources.Resource.Website, Manufacturer); }
        }

        public static ImageSource Logo
        {
            get { return new BitmapImage(new Uri(LogoResource)); }
        }       
    }
}
