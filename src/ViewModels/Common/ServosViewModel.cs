/*
 * Presents the four servos and the refresh frequencies of the cyclic and tail servos. The unit
 * holds each frequency as a period counted in the same 1/3 us ticks as the servo times, so
 * 50 Hz is a period of 60000. The slowest cyclic servo, and the tail servo, give the highest
 * frequencies they can follow.
 */
using System;
using System.Linq;
using Maestro.Interface.Models.Common;

namespace Maestro.Interface.ViewModels.Common
{
    public class ServosViewModel : ViewModelBase<Servos>
    {
        /// <summary>
        /// Example: 333 Hz gives 3000000 / 333 = 9009.009, stored as 9009.
        /// </summary>
        private const double TicksPerSecond = 3000000;

        private readonly ServoViewModel _cyclic1Servo;
        private readonly ServoViewModel _cyclic2Servo;
        private readonly ServoViewModel _cyclic3Servo;
        private readonly ServoViewModel _tailServo;

        public ServosViewModel(Servos instance)
            : base(instance)
        {
            _cyclic1Servo = new ServoViewModel(instance.Servo1, this);
            _cyclic2Servo = new ServoViewModel(instance.Servo2, this);
            _cyclic3Servo = new ServoViewModel(instance.Servo3, this);
            _tailServo = new ServoViewModel(instance.Servo4, this);
        }

        private static double ToFrequency(ushort period)
        {
            // A zero period reads as 0 Hz instead of dividing by zero.
            return period == 0 ? 0 : TicksPerSecond / period;
        }

        private static ushort ToPeriod(double frequency)
        {
            // Rounding makes the round trip inexact. Writing 333 Hz stores 9009, which reads back
            // as about 333.0003 Hz.
            return (ushort) Math.Round(TicksPerSecond / frequency);
        }

        public ServoViewModel Cyclic1Servo { get { return _cyclic1Servo; } }
        public ServoViewModel Cyclic2Servo { get { return _cyclic2Servo; } }
        public ServoViewModel Cyclic3Servo { get { return _cyclic3Servo; } }
        public ServoViewModel TailServo { get { return _tailServo; } }

        public double CyclicServosMaxFrequency
        {
            // The slowest of the three cyclic servos sets the limit. Maxima of 200, 333 and 560 Hz
            // give 200.
            get { return new[] {_cyclic1Servo, _cyclic2Servo, _cyclic3Servo}.Min(servo => servo.MaxFrequency); }
        }

        public double TailServoMaxFrequency
        {
            get { return _tailServo.MaxFrequency; }
        }

        public double CyclicServosFrequency
        {
            get { return ToFrequency(Instance.CyclicServosPeriod); }
            set
            {
                Instance.CyclicServosPeriod = ToPeriod(value);
                InvokePropertyChanged("CyclicServosFrequency");
            }
        }

        public double TailServoFrequency
        {
            get { return ToFrequency(Instance.TailServoPeriod); }
            set
            {
                Instance.TailServoPeriod = ToPeriod(value);
                InvokePropertyChanged("TailServoFrequency");
            }
        }

        /// <summary>
        /// Both maxima are computed, and only this method raises their names, so it must be called
        /// after a servo changes for views to see new limits.
        /// </summary>
        public void RefreshMins()
        {
            InvokePropertyChanged("CyclicServosMaxFrequency");
            InvokePropertyChanged("TailServoMaxFrequency");
        }

        public override void Dispose()
        {
        }

        public override void ForceRefresh()
        {
            // The children are refreshed first, then the two frequency names. The
            // maximum-frequency names are not raised here.
            _cyclic1Servo.ForceRefresh();
            _cyclic2Servo.ForceRefresh();
            _cyclic3Servo.ForceRefresh();
            _tailServo.ForceRefresh();
            InvokePropertyChanged("CyclicServosFrequency");
            InvokePropertyChanged("TailServoFrequency");
        }
    }
}
