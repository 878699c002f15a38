/*
 * Presents a gyro model's raw readings as scaled doubles for binding and exposes zero calibration
 * as a command. The view model stores no values itself: each property recomputes from the model
 * when read, so ForceRefresh raises change notifications to make bindings fetch fresh values.
 */
using System;
using Maestro.Interface.Models.Info;

namespace Maestro.Interface.ViewModels.Info
{
    public class GyroViewModel : ViewModelBase<Gyro>
    {
        private readonly Command _zerocommand;

        public GyroViewModel(Gyro instance)
            : base(instance)
        {
            _zerocommand = new Command(DoZeroCalibration);
        }

        public Command Zerocommand
        {
            get { return _zerocommand; }
        }

        /// <summary>
        /// Plain division, so a raw 164 gives 10.0. ConvertAccel works the same way with its own
        /// divisor, so a raw 16384 gives 1000.0.
        /// </summary>
        private static double ConvertGyro(short value)
        {
            return value/16.4;
        }

        private static double ConvertAccel(short value)
        {
            return value/16.384;
        }

        public double X
        {
            get { return ConvertGyro(Instance.X); }
        }

        public double Y
        {
            get { return ConvertGyro(Instance.Y); }
        }

        public double Z
        {
            get { return ConvertGyro(Instance.Z); }
        }

        public double AccelX
        {
            get { return ConvertAccel(Instance.AccelX); }
        }

        public double AccelY
        {
            get { return ConvertAccel(Instance.AccelY); }
        }

        public double AccelZ
        {
            get { return ConvertAccel(Instance.AccelZ); }
        }

        /// <summary>
        /// Offsets, then scales the raw value. For example, a raw -3921 gives (-3921 + 12421) / 340
        /// = 25.0.
        /// </summary>
        public double TempInDegree
        {
            get { return (Instance.Temp + 12421.0)/340.0; }
        }

        /// <summary>
        /// Maps the raw range onto plus or minus 180 and rounds to a whole number, so a raw 16384
        /// gives 90.
        /// </summary>
        public double XAngle
        {
            get { return Math.Round(Instance.XPi*180.0/32768.0); }
        }

        public double YAngle
        {
            get { return Math.Round(Instance.YPi*180.0/32768.0); }
        }

        public void DoZeroCalibration()
        {
            Instance.DoZeroCalibration();
        }

        public override void Dispose()
        {
        }

        /// <summary>
        /// These strings must match the property names exactly, or the bindings will not refresh.
        /// </summary>
        public override void ForceRefresh()
        {
            InvokePropertyChanged("X");
            InvokePropertyChanged("Y");
            InvokePropertyChanged("Z");
            InvokePropertyChanged("Temp");
            InvokePropertyChanged("TempInDegree");
            InvokePropertyChanged("AccelX");
            InvokePropertyChanged("AccelY");
            InvokePropertyChanged("AccelZ");
            InvokePropertyChanged("XAngle");
            InvokePropertyChanged("YAngle");
        }
    }
}
