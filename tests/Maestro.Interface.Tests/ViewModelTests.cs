/*
 * The jobs of the settings screens, run through Models.Maestro and MaestroViewModel over the demo
 * interface, as the program joins them in demo mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Maestro.Interface;
using Maestro.Interface.Communication;
using Maestro.Interface.ViewModels;
using Xunit;

namespace Maestro.Interface.Tests
{
    public class ViewModelTests
    {
        private readonly GetSetValueMock _mock = new GetSetValueMock();

        /// <summary>
        /// The asserts check raw values in the mock and converted values on the view models, so
        /// both sides of each conversion are tested.
        /// </summary>
        private MaestroViewModel CreateViewModel()
        {
            return new MaestroViewModel(new Models.Maestro(_mock));
        }

        [Fact]
        public void ServoPresetsSetTheFrequenciesAndServoTimesTheWizardChecks()
        {
            using (var maestro = CreateViewModel())
            {
                var servos = maestro.Common.Servos;
                // The raw values below are three times microseconds. A 50 Hz period of 20000 µs is
                // stored as 60000, and a 1520 µs neutral as 4560. The tail preset reads back 560
                // Hz, with a 760 µs neutral and a 150 µs negative throw.
                servos.CyclicAnalog();
                servos.TailDigital();
                servos.TailHighEndSpecific();

                Assert.Equal(60000, _mock.GetCommonUnsignedValue(CommonTag.CyclicServoPeriod));
                Assert.InRange(servos.CyclicServosFrequency, 49.9, 50.1);
                Assert.InRange(servos.TailServoFrequency, 559.9, 560.1);
                Assert.Equal(1520 * 3, _mock.GetCommonUnsignedValue(CommonTag.Servo1Neutral));
                Assert.Equal(700 * 3, _mock.GetCommonSignedValue(CommonTag.Servo3ThrowPos));
                Assert.Equal(760, servos.TailServo.Neutral, 1);
                Assert.Equal(150, servos.TailServo.ThrowNeg, 1);
            }
        }

        [Fact]
        public void ReceiverPresetsMapChannelsAndRxType()
        {
            using (var maestro = CreateViewModel())
            {
                var receiver = maestro.Common.Receiver;
                // Sbus sets the receiver type and channel map, with throttle on channel 2 and aux
                // on channel 7. NoReceiver then clears the channels to NoChannel and the type to
                // NoRx.
                receiver.Sbus();

                Assert.Equal((ushort) RxType.FutabaSbus, _mock.GetCommonUnsignedValue(CommonTag.RxType));
                Assert.Equal((ushort) Channel.Channel2, _mock.GetCommonUnsignedValue(CommonTag.ThrottleChannel));
                Assert.Equal(Channel.Channel7, receiver.AuxChannel);

                receiver.NoReceiver();

                Assert.Equal((ushort) Channel.NoChannel, _mock.GetCommonUnsignedValue(CommonTag.RollChannel));
                Assert.Equal(RxType.NoRx, receiver.RxType);
            }
        }

        [Fact]
        public void CcpmPresetsSetAnglesAndMixersAreClamped()
        {
            using (var maestro = CreateViewModel())
            {
                var ccpm = maestro.Common.Ccpm;
                // H1 makes a pure heli. HR3_140 switches to CCPM with servo angles of 70 and -70.
                // A rotation of 10 gives virtual servo 1 at 70 + 10 = 80.
                maestro.H1();
                Assert.Equal((ushort) ModelType.PureHeli, _mock.GetCommonUnsignedValue(CommonTag.ModelType));

                maestro.HR3_140();
                ccpm.CyclicRotation = 10;

                Assert.Equal(ModelType.CcpmHeli, maestro.ModelType);
                Assert.Equal(70, ccpm.Servo1Angle, 1);
                Assert.Equal(-70, ccpm.Servo3Angle, 1);
                Assert.Equal(80, ccpm.VirtualServo1Angle, 1);

                // The mixers are clamped. PitchMix 5 reads 20, CyclicRing 120 reads 100, and
                // CyclicRing 10 reads 50. With roll 30 and nick 50, CyclicMix reads 40, which
                // equals their mean.
                ccpm.PitchMix = 5;
                ccpm.CyclicRing = 120;
                ccpm.RollMix = 30;
                ccpm.NickMix = 50;

                Assert.Equal(20, ccpm.PitchMix, 1);
                Assert.Equal(100, ccpm.CyclicRing, 1);
                Assert.Equal(40, ccpm.CyclicMix, 1);
                ccpm.CyclicRing = 10;
                Assert.Equal(50, ccpm.CyclicRing, 1);
            }
        }

        [Fact]
        public void CyclicRatioLockMakesNickGainsFollowRollGains()
        {
            using (var maestro = CreateViewModel())
            {
                var cyclic = maestro.Banks[0].Cyclic;
                // The ratio lock starts on. Nick follows roll times the ratio: 50 gives 50, then
                // ratio 0.8 gives 40. Once unlocked, changing roll leaves nick at 40. CyclicGain
                // reads 60 after being set to 80.
                Assert.True(cyclic.IsRatio);

                cyclic.RollProportionalGain = 50;
                Assert.Equal(50, cyclic.NickProportionalGain, 1);

                cyclic.Ratio = 0.8;
                Assert.Equal(40, cyclic.NickProportionalGain, 1);

                cyclic.IsRatio = false;
                cyclic.RollProportionalGain = 60;
                Assert.Equal(40, cyclic.NickProportionalGain, 1);

                cyclic.CyclicGain = 80;
                Assert.Equal(60, cyclic.CyclicGain, 1);
                // The gains belong to each bank, so bank 1 stays at 0.
                Assert.Equal(0, maestro.Banks[1].Cyclic.RollProportionalGain, 1);
            }
        }

        [Fact]
        public void RefreshLocksTheGainsOnlyWhenEveryPairHasOneRatioAndAnnouncesEveryShownValue()
        {
            using (var maestro = CreateViewModel())
            {
                // The proportional pair has ratio 0.5 and the integral pair ratio 1. Because the
                // ratios differ, refresh must leave the lock off.
                var cyclic = maestro.Banks[2].Cyclic;
                cyclic.IsRatio = false;
                cyclic.RollProportionalGain = 40;
                cyclic.NickProportionalGain = 20;
                cyclic.RollIntegralGain = 40;
                cyclic.NickIntegralGain = 40;
                var announced = new HashSet<string>();
                PropertyChangedEventHandler record = (sender, e) => announced.Add(e.PropertyName);
                cyclic.PropertyChanged += record;
                maestro.Common.Receiver.PropertyChanged += record;
                maestro.Common.Servos.Cyclic1Servo.PropertyChanged += record;
                maestro.ForceRefresh();
                Assert.False(cyclic.IsRatio);
                // Assert.Subset takes the superset first, so every name announced by the three
                // objects must be one of those listed.
                Assert.Subset(announced, new HashSet<string> {"RollStopGain", "NickStopGain", "CyclicGain", "NeutralRelaxationFactor", "NeutralAgility", "BankChannel", "DiagramFilename", "NeutralVariation", "NeutralVariationColor"});

                // Now both pairs share ratio 0.5, so refreshing only the cyclic view model turns
                // the lock on with that ratio.
                cyclic.NickIntegralGain = 20;
                cyclic.ForceRefresh();
                Assert.True(cyclic.IsRatio);
                Assert.Equal(0.5, cyclic.Ratio.Value, 2);
            }
        }

        [Fact]
        public void GovernorSpeedsStayInOrder()
        {
            using (var maestro = CreateViewModel())
            {
                var governor = maestro.Common.Governor;
                // The speeds are kept in order. Raising Speed1 to 2000 lifts Speed3 to 2000, and
                // lowering Speed3 to 1500 pulls Speed2 and Speed1 down.
                governor.Speed1 = 2000;
                Assert.Equal(2000, governor.Speed3);

                governor.Speed3 = 1500;
                Assert.Equal(1500, governor.Speed2);
                Assert.Equal(1500, governor.Speed1);

                // Speed2 is clamped to 500, and Speed1 follows it down. The raw value is ten times
                // the speed, so 500 is stored as 5000.
                governor.Speed2 = 100;
                Assert.Equal(500, governor.Speed1);
                Assert.Equal(5000, _mock.GetCommonUnsignedValue(CommonTag.GovSpeed2));
            }
        }

        [Fact]
        public void InputExposAreClampedPerBank()
        {
            using (var maestro = CreateViewModel())
            {
                var input = maestro.Banks[1].Input;
                // Expos are clamped to ±50, TailDynamic has a minimum of 10 and
                // CyclicStickDeadband a maximum of 10. Bank 0 is left unchanged.
                input.RollExpo = 80;
                input.PitchExpo = -80;
                input.TailDynamic = 5;
                input.CyclicStickDeadband = 20;

                Assert.Equal(50, input.RollExpo, 1);
                Assert.Equal(-50, input.PitchExpo, 1);
                Assert.Equal(10, input.TailDynamic, 1);
                Assert.Equal(10, input.CyclicStickDeadband, 1);
                Assert.Equal(0, maestro.Banks[0].Input.RollExpo, 1);
            }
        }

        [Fact]
        public void SaveToFileWritesEveryCommonAndBankValue()
        {
            // The temp file is deleted in the finally block, whatever the asserts do.
            string path = Path.GetTempFileName();
            try
            {
                using (var maestro = CreateViewModel())
                {
                    maestro.Common.Governor.Speed1 = 2000;
                    maestro.Banks[2].Input.RollExpo = 50;

                    maestro.SaveToFile(path);
                }

                string[] lines = File.ReadAllLines(path);
                // One line per common tag plus one per bank tag for each of three banks. Raw
                // values are written: speed 2000 as 20000, and expo 50 as 16383, which is half of
                // 32767 rounded down.
                Assert.Equal(Enum.GetValues(typeof(CommonTag)).Length + 3 * Enum.GetValues(typeof(BankTag)).Length, lines.Length);
                Assert.Contains("Common.GovSpeed1=20000", lines);
                Assert.Contains("Bank2.RollExpo=16383", lines);
                Assert.Contains("Bank0.RollExpo=0", lines);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ChangeDirReversesTheCyclicServosOnly()
        {
            using (var maestro = CreateViewModel())
            {
                var servos = maestro.Common.Servos;
                // After the presets, ChangeDir reverses the three cyclic servos but not the tail.
                // The reversal shows in the raw throw as -2100, and a second ChangeDir switches it
                // back.
                servos.CyclicDigital();
                servos.TailDigital();

                maestro.ChangeDir();

                Assert.True(servos.Cyclic1Servo.Reverse && servos.Cyclic2Servo.Reverse && servos.Cyclic3Servo.Reverse);
                Assert.False(servos.TailServo.Reverse);
                Assert.Equal(-2100, _mock.GetCommonSignedValue(CommonTag.Servo2ThrowNeg));

                maestro.ChangeDir();
                Assert.False(servos.Cyclic1Servo.Reverse);
            }
        }
    }
}
