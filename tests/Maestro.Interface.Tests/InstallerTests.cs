/*
 * Runs AppSettingsInstaller.Install against the test program's own config file with a padded,
 * mixed-case product name, checks the three app settings it writes, then puts the file's original
 * text back.
 */
using System.Collections;
using System.Configuration;
using System.Configuration.Install;
using System.IO;
using Xunit;

namespace Maestro.Interface.Tests
{
    public class InstallerTests
    {
        [Fact]
        public void InstallWritesTheOemAndItsUpdateAddressToTheProgramsConfig()
        {
            string exe = typeof(AppSettingsInstaller).Assembly.Location;
            // The config text is saved before Install so the finally block can restore it even
            // when an assertion fails.
            string original = File.ReadAllText(exe + ".config");
            try
            {
                var installer = new AppSettingsInstaller {Context = new InstallContext()};
                installer.Context.Parameters["prodname"] = " XBar ";
                installer.Install(new Hashtable());

                var settings = ConfigurationManager.OpenExeConfiguration(exe).AppSettings.Settings;
                Assert.Equal("xbar", settings["OEM"].Value);
                Assert.Equal("http://update.pridedex.com/Software/xbarINSTALLER_{0}.msi", settings["LatestVersionURL"].Value);
                Assert.Equal("169.254.1.1", settings["UnitAddress"].Value);
            }
            finally
            {
                File.WriteAllText(exe + ".config", original);
            }
        }
    }
}
