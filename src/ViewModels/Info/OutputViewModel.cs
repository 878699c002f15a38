/*
 * Exposes the model's four servo outputs as fractions of full deflection, and its swashplate
 * position as an enum. ForceRefresh re-raises all five values so the view re-reads them.
 */
using Maestro.Interface.Communication;
using Maestro.Interface.Models.Info;

namespace Maestro.Interface.ViewModels.Info
{
    public class OutputViewModel : ViewModelBase<Output>
    {
        private static double Convert(short value)
        {
            // A different divisor on each side maps the full short range onto -1 to 1. For
            // example, 32767 gives 1.0, -32768 gives -1.0, and 0 gives 0 / 32768 = 0.
            return value / (value > 0 ? 32767.0 : 32768.0);
        }

        public OutputViewModel(Output instance)
            : base(instance)
        {
        }

        public double Servo1
        {
            get { return Convert(Instance.Servo1); }
        }

        public double Servo2
        {
            get { return Convert(Instance.Servo2); }
        }

        public double Servo3
        {
            get { return Convert(Instance.Servo3); }
        }

        public double Servo4
        {
            get { return Convert(Instance.Servo4); }
        }

        public SwashplatePosition SwashplatePosition
        {
            // Raw cast: a value with no matching member passes through unchecked.
            get { return (SwashplatePosition)Instance.SwashplatePosition; }
        }

        public override void Dispose()
        {
        }

        public override void ForceRefresh()
        {
            InvokePropertyChanged("Servo1");
            InvokePropertyChanged("Servo2");
            InvokePropertyChanged("Servo3");
            InvokePropertyChanged("Servo4");
            InvokePropertyChanged("SwashplatePosition");
        }
    }
}
