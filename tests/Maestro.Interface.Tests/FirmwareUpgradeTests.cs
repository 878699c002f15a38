/*
 * The firmware upgrade of the Advanced view: the service stand-in gives the tree, the image and
 * the calibration, the unit gets the image, and the calibration is written back.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Maestro.Interface.Communication;
using Maestro.Interface.MaestroService;
using Maestro.Interface.ViewModels;
using Xunit;

namespace Maestro.Interface.Tests
{
    [Collection("stand-ins")]
    public class FirmwareUpgradeTests
    {
        private readonly StandInFixture _standIns;

        public FirmwareUpgradeTests(StandInFixture standIns)
        {
            _standIns = standIns;
        }

        private static MaestroCustomerClient CreateClient()
        {
            // Mono finds the configured contract by scanning the types of every loaded assembly; the
            // scan of the WPF program fails once (no WPF on Mono), later scans skip it and find the
            // contract in the stand-in's copy of it.
            try
            {
                return new MaestroCustomerClient();
            }
            catch (ReflectionTypeLoadException)
            {
                return new MaestroCustomerClient();
            }
        }

        [Fact]
        public void TheChosenFirmwareReachesTheUnitAndTheCalibrationIsRestored()
        {
            var image = Enumerable.Range(0, 600).Select(i => (byte) (i * 7)).ToArray();
            Directory.CreateDirectory(Path.Combine(_standIns.FirmwareFolder, "Helis"));
            Directory.CreateDirectory(Path.Combine(_standIns.FirmwareFolder, "Planes"));
            File.WriteAllBytes(Path.Combine(_standIns.FirmwareFolder, "Helis", "heli-2.1.bin"), image);
            File.WriteAllBytes(Path.Combine(_standIns.FirmwareFolder, "Planes", "plane-1.0.bin"), new byte[] {1});
            File.WriteAllText(Path.Combine(_standIns.Folder, "calibration", StandInFixture.Serial + ".txt"), "CalibrationX=-5\nCalibrationY=6\nCalibrationZ=-7\n");

            UnitManager manager;
            Unit unit = StandInFixture.Connect(out manager);
            using (manager)
            using (var maestro = new MaestroViewModel(new Models.Maestro(unit)))
            using (var customerClient = CreateClient())
            {
                ulong serial = maestro.Interface.GetSerialFromUserCode();
                var tree = customerClient.GetFirmwareTree(serial);
                Assert.Equal(new[] {"Helis", "Planes"}, tree.Select(category => category.Name));
                Assert.Equal(new[] {"heli-2.1.bin"}, tree[0].FirmwareNames);

                var firmware = customerClient.GetFirmware(serial, tree[0].FirmwareNames[0]);
                CalibrationData calibration = customerClient.GetCalibration(serial);
                maestro.Interface.UploadFirmware(firmware);
                maestro.Common.Calibration.XCal = calibration.CalibrationX;
                maestro.Common.Calibration.YCal = calibration.CalibrationY;
                maestro.Common.Calibration.ZCal = calibration.CalibrationZ;

                Assert.Equal(image, File.ReadAllBytes(_standIns.FirmwareFile));
                maestro.ClearCache();
                Assert.Equal(new short[] {-5, 6, -7}, new[] {maestro.Common.Calibration.XCal, maestro.Common.Calibration.YCal, maestro.Common.Calibration.ZCal});
            }
        }
    }
}
