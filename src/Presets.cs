/*
 * Extension methods that overwrite groups of view-model settings with fixed values, writing them
 * and never reading them. Three private base presets each set one servo's neutral and both throws.
 * The public cyclic and tail presets set a shared frequency and then apply one base preset to each
 * servo in their group. Receiver presets set the receiver type and all eight channel assignments.
 * Model presets set the three CCPM servo angles and then the model type.
 */
using Maestro.Interface.ViewModels;
using Maestro.Interface.ViewModels.Common;

namespace Maestro.Interface
{
    public static class Presets
    {
        #region Servo Presets

        #region Base

        /// <summary>
        /// ThrowNeg and ThrowPos are equal in all three base presets, so the range is symmetric
        /// about Neutral: here 1520 ± 700 spans 820 to 2220.
        /// </summary>
        private static void Standard(this ServoViewModel instance)
        {
            instance.Neutral = 1520;
            instance.ThrowNeg = 700;
            instance.ThrowPos = 700;
        }

        /// <summary>
        /// Same neutral as Standard with a narrower range: 1520 ± 300 spans 1220 to 1820.
        /// </summary>
        private static void GyroStandard(this ServoViewModel instance)
        {
            instance.Neutral = 1520;
            instance.ThrowNeg = 300;
            instance.ThrowPos = 300;
        }

        /// <summary>
        /// Half the neutral of the other two bases: 760 ± 150 spans 610 to 910.
        /// </summary>
        private static void Gyro(this ServoViewModel instance)
        {
            instance.Neutral = 760;
            instance.ThrowNeg = 150;
            instance.ThrowPos = 150;
        }

        #endregion

        #region Cyclic

        /// <summary>
        /// The three cyclic presets differ only in CyclicServosFrequency; each applies Standard to
        /// all three cyclic servos, which share that one frequency.
        /// </summary>
        public static void CyclicAnalog(this ServosViewModel instance)
        {
            instance.CyclicServosFrequency = 50;
            instance.Cyclic1Servo.Standard();
            instance.Cyclic2Servo.Standard();
            instance.Cyclic3Servo.Standard();
        }

        public static void CyclicDigital(this ServosViewModel instance)
        {
            instance.CyclicServosFrequency = 120;
            instance.Cyclic1Servo.Standard();
            instance.Cyclic2Servo.Standard();
            instance.Cyclic3Servo.Standard();
        }

        public static void CyclicHighEndDigital(this ServosViewModel instance)
        {
            instance.CyclicServosFrequency = 200;
            instance.Cyclic1Servo.Standard();
            instance.Cyclic2Servo.Standard();
            instance.Cyclic3Servo.Standard();
        }

        #endregion

        #region Tail

        /// <summary>
        /// TailDigital uses GyroStandard, while TailSpecific and TailHighEndSpecific both use Gyro
        /// and differ only in TailServoFrequency.
        /// </summary>
        public static void TailDigital(this ServosViewModel instance)
        {
            instance.TailServoFrequency = 200;
            instance.TailServo.GyroStandard();
        }

        public static void TailSpecific(this ServosViewModel instance)
        {
            instance.TailServoFrequency = 333;
            instance.TailServo.Gyro();
        }

        public static void TailHighEndSpecific(this ServosViewModel instance)
        {
            instance.TailServoFrequency = 560;
            instance.TailServo.Gyro();
        }
        #endregion
        #endregion

        #region Receiver Presets

        /// <summary>
        /// Every receiver preset writes all eight channel properties, so no mapping left by an
        /// earlier preset survives; this one leaves throttle and aux unassigned.
        /// </summary>
        public static void StandardReceiver(this ReceiverViewModel instance)
        {
            instance.RxType = RxType.SeparateRx;
            instance.RollChannel = Channel.Channel0;
            instance.NickChannel = Channel.Channel1;
            instance.TailChannel = Channel.Channel2;
            instance.PitchChannel = Channel.Channel3;
            instance.GainChannel = Channel.Channel4;
            instance.BankChannel = Channel.Channel5;
            instance.ThrottleChannel = Channel.NoChannel;
            instance.AuxChannel = Channel.NoChannel;
        }

        /// <summary>
        /// Dsm2Sats and DsmxSats assign the same channel order and differ only in RxType.
        /// </summary>
        public static void Dsm2Sats(this ReceiverViewModel instance)
        {
            instance.RxType = RxType.Dsm2Sats;
            instance.ThrottleChannel = Channel.Channel0;
            instance.RollChannel = Channel.Channel1;
            instance.NickChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.GainChannel = Channel.Channel4;
            instance.PitchChannel = Channel.Channel5;
            instance.BankChannel = Channel.Channel6;
            instance.AuxChannel = Channel.Channel7;
        }

        public static void DsmxSats(this ReceiverViewModel instance)
        {
            instance.RxType = RxType.DsmxSats;
            instance.ThrottleChannel = Channel.Channel0;
            instance.RollChannel = Channel.Channel1;
            instance.NickChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.GainChannel = Channel.Channel4;
            instance.PitchChannel = Channel.Channel5;
            instance.BankChannel = Channel.Channel6;
            instance.AuxChannel = Channel.Channel7;
        }

        /// <summary>
        /// Unlike the satellite presets, throttle sits on Channel2 rather than Channel0, and roll
        /// and nick move down to Channel0 and Channel1.
        /// </summary>
        public static void Sbus(this ReceiverViewModel instance)
        {
            instance.RxType = RxType.FutabaSbus;
            instance.RollChannel = Channel.Channel0;
            instance.NickChannel = Channel.Channel1;
            instance.ThrottleChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.GainChannel = Channel.Channel4;
            instance.PitchChannel = Channel.Channel5;
            instance.BankChannel = Channel.Channel6;
            instance.AuxChannel = Channel.Channel7;
        }

        public static void NoReceiver(this ReceiverViewModel instance)
        {
            instance.RxType = RxType.NoRx;
            instance.RollChannel = Channel.NoChannel;
            instance.NickChannel = Channel.NoChannel;
            instance.TailChannel = Channel.NoChannel;
            instance.PitchChannel = Channel.NoChannel;
            instance.GainChannel = Channel.NoChannel;
            instance.BankChannel = Channel.NoChannel;
            instance.ThrottleChannel = Channel.NoChannel;
            instance.AuxChannel = Channel.NoChannel;
        }

        #endregion

        #region Model Presets

        /// <summary>
        /// Changes only ModelType and leaves the CCPM angles as they were.
        /// </summary>
        public static void H1(this MaestroViewModel instance)
        {
            instance.ModelType = ModelType.PureHeli;
        }

        /// <summary>
        /// The HR3 presets put servo 2 at 180 and mirror servos 1 and 3 (±60 here, ±70 for
        /// HR3_140). The H3 presets put servo 1 at 0 and mirror servos 2 and 3 (±120, or ±110 for
        /// H3_140). The angles are written before ModelType.
        /// </summary>
        public static void HR3_120(this MaestroViewModel instance)
        {
            instance.Common.Ccpm.Servo1Angle = 60;
            instance.Common.Ccpm.Servo2Angle = 180;
            instance.Common.Ccpm.Servo3Angle = -60;
            instance.ModelType = ModelType.CcpmHeli;
        }

        public static void H3_120(this MaestroViewModel instance)
        {
            instance.Common.Ccpm.Servo1Angle = 0;
            instance.Common.Ccpm.Servo2Angle = 120;
            instance.Common.Ccpm.Servo3Angle = -120;
            instance.ModelType = ModelType.CcpmHeli;
        }

        public static void HR3_140(this MaestroViewModel instance)
        {
            instance.Common.Ccpm.Servo1Angle = 70;
            instance.Common.Ccpm.Servo2Angle = 180;
            instance.Common.Ccpm.Servo3Angle = -70;
            instance.ModelType = ModelType.CcpmHeli;
        }

        public static void H3_140(this MaestroViewModel instance)
        {
            instance.Common.Ccpm.Servo1Angle = 0;
            instance.Common.Ccpm.Servo2Angle = 110;
            instance.Common.Ccpm.Servo3Angle = -110;
            instance.ModelType = ModelType.CcpmHeli;
        }

        #endregion
    }
}
