/*
 * The unit's jobs through TcpChannel, PacketChannel, UnitManager and Unit against the unit
 * stand-in, with the models and view models on top as the program joins them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Maestro.Interface.Communication;
using Maestro.Interface.ViewModels;
using Xunit;

namespace Maestro.Interface.Tests
{
    using Command = Maestro.Interface.Communication.Command;

    /// <summary>
    /// Tests in one xUnit collection do not run in parallel, so these tests take turns on the one
    /// shared unit.
    /// </summary>
    [Collection("stand-ins")]
    public sealed class UnitTests : IDisposable
    {
        private readonly StandInFixture _standIns;
        private readonly UnitManager _manager;
        private readonly Unit _unit;

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own manager and
        /// connection. Dispose releases them afterwards.
        /// </summary>
        public UnitTests(StandInFixture standIns)
        {
            _standIns = standIns;
            _unit = StandInFixture.Connect(out _manager);
        }

        public void Dispose()
        {
            _manager.Dispose();
        }

        [Fact]
        public void TheUnitIsFoundAndAnswersWithItsVersion()
        {
            Assert.Equal(1, _manager.UnitCount);
            Assert.True(_unit.HiThere());
            Assert.Equal(StandInFixture.Version, _unit.Version);
        }

        [Fact]
        public void ValuesWrittenThroughTheModelsAreHeldByTheUnitAndCachedUntilCleared()
        {
            var model = new Models.Maestro(_unit);
            model.Governor.Speed1 = 12000;
            model.Banks[1].Input.RollExpo = -300;

            // A second connection reads the unit directly, which shows the model's writes reached
            // it.
            UnitManager otherManager;
            Unit other = StandInFixture.Connect(out otherManager);
            using (otherManager)
            {
                Assert.Equal(12000, other.GetCommonUnsignedValue(CommonTag.GovSpeed1));
                Assert.Equal(-300, other.GetBankSignedValue(1, BankTag.RollExpo));
                // Bank 2 was never written, so it still reads 0.
                Assert.Equal(0, other.GetBankSignedValue(2, BankTag.RollExpo));
                Assert.True(other.SetBankSignedValue(1, BankTag.RollExpo, 400));
            }

            // The model still returns -300 after the other connection stored 400, so reads are
            // served from a cache. Only after ClearCache does the next read reach the unit and
            // return 400.
            Assert.Equal(-300, model.Banks[1].Input.RollExpo);
            _unit.ClearCache();
            Assert.Equal(400, model.Banks[1].Input.RollExpo);
        }

        [Fact]
        public void CopyBankCopiesTheFlownBankOntoTheOthers()
        {
            // Marking bank 1 as the current bank, then calling RefreshValues, makes bank 1 the
            // source for CopyBank. Its 25 must overwrite bank 0's -10.
            File.WriteAllText(_standIns.InfosFile, "CurrentBank=1");
            var model = new Models.Maestro(_unit);
            using (var maestro = new MaestroViewModel(model))
            {
                maestro.Banks[1].Input.TailExpo = 25;
                maestro.Banks[0].Input.TailExpo = -10;
                model.Info.RefreshValues();

                maestro.CopyBank();

                // The precision argument 1 compares the values rounded to one decimal place.
                Assert.All(maestro.Banks, bank => Assert.Equal(25, bank.Input.TailExpo, 1));
            }
        }

        [Fact]
        public void RefreshAnnouncesTheTailAndEscValuesChangedOnTheUnit()
        {
            using (var maestro = new MaestroViewModel(new Models.Maestro(_unit)))
            {
                var tail = maestro.Banks[2].Tail;
                var esc = maestro.Common.EscConfig;
                Assert.Equal(0, tail.GainA);
                Assert.Equal(0, esc.ZeroValue);
                var announced = new List<object>();
                tail.PropertyChanged += (sender, args) => announced.Add(sender);
                esc.PropertyChanged += (sender, args) => announced.Add(sender);

                UnitManager otherManager;
                Unit other = StandInFixture.Connect(out otherManager);
                using (otherManager)
                {
                    Assert.True(other.SetBankSignedValue(2, BankTag.TailGainA, 77));
                    Assert.True(other.SetCommonSignedValue(CommonTag.EscZero, -12));
                }
                // The cache is cleared first so that ForceRefresh reads 77 and -12 from the unit
                // instead of the cached zeros.
                maestro.ClearCache();
                maestro.ForceRefresh();

                // List equality requires exactly one announcement from each object, with the ESC
                // config announcing before the bank-2 tail.
                Assert.Equal(new object[] {esc, tail}, announced);
                Assert.Equal(77, tail.GainA);
                Assert.Equal(-12, esc.ZeroValue);
            }
        }

        [Fact]
        public void InfoRefreshFeedsTheChannelsAndGyroFromTheUnit()
        {
            // The expected readings below trace these raw values. RxRoll 16384 becomes
            // 1.176*16384/32767, about 0.588. GyroZ -164 becomes -10. RollIntegral -16384 becomes
            // -50. GovCurSpeed 15000 becomes 1500.
            File.WriteAllText(_standIns.InfosFile, "RxRoll=16384\nGyroZ=-164\nRollIntegral=-16384\nGovCurSpeed=15000\n");
            using (var maestro = new MaestroViewModel(new Models.Maestro(_unit)))
            {
                var info = maestro.Info;
                var announced = new ManualResetEventSlim();
                // The handler ignores Z staying at 0, so the event fires only once a refresh has
                // actually read the file.
                info.Gyro.PropertyChanged += (sender, args) => { if (args.PropertyName == "Z" && info.Gyro.Z != 0) announced.Set(); };
                info.Sleep = 20;
                // Nothing here calls RefreshValues, so the values must arrive through the info
                // view model's own refreshing after Sleep is set. The 5000 ms limit makes the test
                // fail instead of hang.
                Assert.True(announced.Wait(5000));

                Assert.Equal(1.176 * 16384 / 32767, info.Channels.Roll, 3);
                Assert.Equal(-10, info.Gyro.Z, 3);
                Assert.Equal(-50, info.Integrals.RollIntegral, 1);
                Assert.Equal(1500, info.Governor.CurrentSpeed, 1);
            }
        }

        [Fact]
        public void ZeroCalibrationWritesTheRawGyroReadingsAsCalibration()
        {
            // Zerocommand is expected to copy these raw readings into Calibration.
            File.WriteAllText(_standIns.InfosFile, "RawGyroX=12\nRawGyroY=-34\nRawGyroZ=56\n");
            var model = new Models.Maestro(_unit);
            using (var maestro = new MaestroViewModel(model))
            {
                model.Info.RefreshValues();

                maestro.Info.Gyro.Zerocommand.Execute(null);

                // The cache is cleared so the calibration values are read back from the unit, not
                // from what the model last held.
                _unit.ClearCache();
                Assert.Equal(new short[] {12, -34, 56}, new[] {model.Calibration.XCal, model.Calibration.YCal, model.Calibration.ZCal});
            }
        }

        [Fact]
        public void TheSerialComesFromTheUnitAndEveryFirmwareChunkReachesIt()
        {
            var percents = new List<double>();
            // A percent is recorded on every property change of the unit, not only on changes to
            // FirmwarePercent.
            _unit.PropertyChanged += (sender, args) => percents.Add(_unit.FirmwarePercent);
            // The chunks hold 4, 256 and 1 bytes. The expected percents rise by one third per
            // chunk (0, 33.3, 66.7, 100), so progress counts chunks, not bytes.
            var chunks = new List<byte[]> {new byte[] {0x55, 0x3C, 0xC3, 1}, Enumerable.Range(0, 256).Select(i => (byte) i).ToArray(), new byte[] {7}};

            Assert.Equal(StandInFixture.Serial, _unit.GetSerialFromUserCode());
            _unit.UploadFirmware(chunks);

            // The unit's firmware file must equal the chunks joined in order.
            Assert.Equal(chunks.SelectMany(chunk => chunk).ToArray(), File.ReadAllBytes(_standIns.FirmwareFile));
            Assert.Equal(100, _unit.FirmwarePercent);
            Assert.Equal(new[] {0, 100 / 3.0, 200 / 3.0, 100}, percents);
        }

        [Fact]
        public void ARefusedRequestReadsAsZeroAndFalse()
        {
            Assert.True(_unit.SetBankUnsignedValue(2, BankTag.RollP, 5));
            // Bank 7 is refused: the set returns false and the get reads 0, while bank 2 keeps its
            // 5. SaveToFile elsewhere writes only three banks.
            Assert.False(_unit.SetBankUnsignedValue(7, BankTag.RollP, 5));
            Assert.Equal(0, _unit.GetBankUnsignedValue(7, BankTag.RollP));
            Assert.Equal(5, _unit.GetBankUnsignedValue(2, BankTag.RollP));
        }

        [Fact]
        public void RefreshingTheConnectionsLeavesTheChannelWorking()
        {
            // Refreshing twice must neither add a second unit, which would make Single throw, nor
            // break the existing channel.
            _manager.RefreshConnections();
            _manager.RefreshConnections();

            Unit unit = _manager.Units.Single();
            Assert.True(unit.HiThere());
            Assert.True(unit.SetCommonUnsignedValue(CommonTag.EscMin, 321));
            // The cache is cleared so 321 is read back from the unit.
            unit.ClearCache();
            Assert.Equal(321, unit.GetCommonUnsignedValue(CommonTag.EscMin));
        }

        [Fact]
        public void AUnitSwitchedOffIsReportedDisconnectedAndFoundAgainWhenBack()
        {
            var channel = new TcpChannel();
            channel.Connect();
            // The test builds the PacketChannel directly with a 200 ms timeout, without
            // UnitManager, so the unit's absence shows quickly.
            using (var packetChannel = new PacketChannel(channel, TimeSpan.FromMilliseconds(200)))
            {
                var disconnections = 0;
                packetChannel.Disconnection += (sender, args) => disconnections++;
                var hiThere = new Packet(0, (byte) Command.HiThere);
                Assert.NotNull(packetChannel.SendSynchronous(hiThere));

                _standIns.SwitchUnitOff();
                try
                {
                    // While the unit is off, a synchronous send returns null and Disconnection is
                    // raised exactly once.
                    Assert.Null(packetChannel.SendSynchronous(hiThere));
                    Assert.Equal(1, disconnections);
                }
                finally
                {
                    // The finally block restarts the unit even if an assert fails, so later tests
                    // in the collection still find it.
                    _standIns.SwitchUnitOn();
                }
                // The same PacketChannel works again once the unit is back, without a new Connect.
                Assert.NotNull(packetChannel.SendSynchronous(hiThere));
            }
        }
    }
}
