/*
 * Starts the unit and firmware-service stand-ins once for the tests that talk to them, and joins
 * a unit the way MainWindow does: TcpChannel, UnitManager, RefreshConnections, first unit that
 * answers HiThere.
 */
extern alias standin;
using System;
using System.IO;
using System.Linq;
using Maestro.Interface.Communication;
using standin::StandIn;
using Xunit;

namespace Maestro.Interface.Tests
{
    public sealed class StandInFixture : IDisposable
    {
        /// <summary>
        /// Tests compare GetSerialFromUserCode with this value, and Version with the version the
        /// unit reports.
        /// </summary>
        public const ulong Serial = 0x0102030405060708;
        public const string Version = "2.5";

        private readonly UnitStandIn _unit;
        private readonly FirmwareServiceStandIn _service;

        public StandInFixture()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each fixture gets its own
            // folder under the temp path.
            Folder = Path.Combine(Path.GetTempPath(), "maestro-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Folder, "calibration"));
            // Tests steer what the unit reports by rewriting InfosFile, and read FirmwareFile to
            // see uploaded firmware.
            _unit = new UnitStandIn(Serial, Version, InfosFile, FirmwareFile);
            _unit.Start();
            _service = new FirmwareServiceStandIn("http://127.0.0.1:8733/MaestroService", FirmwareFolder, Path.Combine(Folder, "calibration"));
            _service.Start();
        }

        public string Folder { get; }
        public string InfosFile => Path.Combine(Folder, "infos.txt");
        public string FirmwareFile => Path.Combine(Folder, "firmware.bin");
        public string FirmwareFolder => Path.Combine(Folder, "firmware");

        /// <summary>
        /// Each call opens a new TcpChannel, so a test can hold a second connection beside its own.
        /// The caller owns the returned manager and must dispose it. First throws
        /// InvalidOperationException if no unit answers HiThere.
        /// </summary>
        public static Unit Connect(out UnitManager manager)
        {
            var channel = new TcpChannel();
            Assert.True(channel.IsAvailable);
            channel.Connect();
            manager = new UnitManager(channel);
            manager.RefreshConnections();
            return manager.Units.First(unit => unit.HiThere());
        }

        public void SwitchUnitOff()
        {
            _unit.Dispose();
        }

        public void SwitchUnitOn()
        {
            _unit.Start();
        }

        public void Dispose()
        {
            _service.Dispose();
            _unit.Dispose();
            Directory.Delete(Folder, true);
        }
    }

    [CollectionDefinition("stand-ins")]
    public class StandInCollection : ICollectionFixture<StandInFixture>
    {
    }
}
