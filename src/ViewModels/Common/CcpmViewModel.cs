/*
 * Wraps a Ccpm model for binding: each property reads and writes the model's field through the
 * Converters angle or percent helpers, and setters clamp the mixer percentages before they are
 * stored. Some properties are computed from others, so setters also raise change notifications for
 * those derived values: the three virtual servo angles add CyclicRotation while IncludeRotation is
 * set, and CyclicMix averages NickMix and RollMix. IncludeRotation lives only in this view model,
 * not in the model. ForceRefresh re-raises every property at once.
 */
using Maestro.Interface.Models;

namespace Maestro.Interface.ViewModels.Common
{
    public class CcpmViewModel : ViewModelBase<Ccpm>
    {
        /// <summary>
        /// Defaults to true, so the virtual angles include the rotation until a view turns it off;
        /// this value is never written to the Ccpm instance.
        /// </summary>
        private bool _includeRotation = true;

        public CcpmViewModel(Ccpm instance)
            : base(instance)
        {
        }

        /// <summary>
        /// The setter also announces VirtualServo1Angle, because that getter is built from this
        /// angle; without it, bindings to the virtual angle would show a stale value.
        /// </summary>
        public double Servo1Angle
        {
            get { return Converters.ConvertToQ15Angle(Instance.Servo1Angle); }
            set
            {
                Instance.Servo1Angle = Converters.ConvertFromQ15Angle(value);

                InvokePropertyChanged("Servo1Angle");
                InvokePropertyChanged("VirtualServo1Angle");
            }
        }

        public double Servo2Angle
        {
            get { return Converters.ConvertToQ15Angle(Instance.Servo2Angle); }
            set
            {
                Instance.Servo2Angle = Converters.ConvertFromQ15Angle(value);

                InvokePropertyChanged("Servo2Angle");
                InvokePropertyChanged("VirtualServo2Angle");
            }
        }

        public double Servo3Angle
        {
            get { return Converters.ConvertToQ15Angle(Instance.Servo3Angle); }
            set
            {
                Instance.Servo3Angle = Converters.ConvertFromQ15Angle(value);

                InvokePropertyChanged("Servo3Angle");
                InvokePropertyChanged("VirtualServo3Angle");
            }
        }

        /// <summary>
        /// Servo angle plus rotation, e.g. servo 120 and rotation 10 give 130, or 120 with
        /// IncludeRotation off; the sum is not wrapped, so it can pass any angle range the servo
        /// angles keep.
        /// </summary>
        public double VirtualServo1Angle
        {
            get { return Servo1Angle + (IncludeRotation ? CyclicRotation : 0.0); }
        }

        public double VirtualServo2Angle
        {
            get { return Servo2Angle + (IncludeRotation ? CyclicRotation : 0.0); }
        }

        public double VirtualServo3Angle
        {
            get { return Servo3Angle + (IncludeRotation ? CyclicRotation : 0.0); }
        }

        public double CyclicRing
        {
            get { return Converters.ConvertToQ15Percent(Instance.CyclicRing); }
            set
            {
                // Clamps into 50..100 before conversion, e.g. 40 becomes 50 and 120 becomes 100;
                // the notification then makes a bound control show the clamped value.
                if (value < 50.0)
                    value = 50.0;
                else if (value > 100.0)
                    value = 100.0;

                Instance.CyclicRing = Converters.ConvertFromQ15Percent(value);

                InvokePropertyChanged("CyclicRing");
            }
        }

        public double PitchMix
        {
            get { return Converters.ConvertToQ15Percent(Instance.PitchMix); }
            set
            {
                // Only a lower bound of 20 is enforced here, with no upper limit, so repeated
                // increases are stopped only by whatever the converter allows.
                if (value < 20.0)
                    value = 20.0;

                Instance.PitchMix = Converters.ConvertFromQ15Percent(value);

                InvokePropertyChanged("PitchMix");
            }
        }

        public double RollMix
        {
            get { return Converters.ConvertToQ15Percent(Instance.RollMix); }
            set
            {
                if (value < 20.0)
                    value = 20.0;

                Instance.RollMix = Converters.ConvertFromQ15Percent(value);

                InvokePropertyChanged("RollMix");
                // CyclicMix is computed from RollMix and NickMix, so it must be re-announced
                // whenever either changes.
                InvokePropertyChanged("CyclicMix");
            }
        }

        public double NickMix
        {
            get { return Converters.ConvertToQ15Percent(Instance.NickMix); }
            set
            {
                if (value < 20.0)
                    value = 20.0;

                Instance.NickMix = Converters.ConvertFromQ15Percent(value);

                InvokePropertyChanged("NickMix");
                InvokePropertyChanged("CyclicMix");
            }
        }

        public double CyclicMix
        {
            // Computed and read-only, e.g. NickMix 80 and RollMix 60 give 70.
            get { return (NickMix + RollMix) / 2.0; }
        }

        public double CyclicRotation
        {
            get { return Converters.ConvertToQ15Angle(Instance.CyclicRotation); }
            set
            {
                Instance.CyclicRotation = Converters.ConvertFromQ15Angle(value);

                InvokePropertyChanged("CyclicRotation");

                // With rotation excluded, the virtual angles do not depend on it, so their
                // notifications are skipped.
                if (!IncludeRotation)
                    return;

                InvokePropertyChanged("VirtualServo1Angle");
                InvokePropertyChanged("VirtualServo2Angle");
                InvokePropertyChanged("VirtualServo3Angle");
            }
        }

        public bool IncludeRotation
        {
            get { return _includeRotation; }
            set
            {
                // There is no equality check, so setting the same value still raises all four
                // notifications.
                _includeRotation = value;

                InvokePropertyChanged("IncludeRotation");
                InvokePropertyChanged("VirtualServo1Angle");
                InvokePropertyChanged("VirtualServo2Angle");
                InvokePropertyChanged("VirtualServo3Angle");
            }
        }

        /// <summary>
        /// Empty: this view model holds no subscriptions or resources of its own to release.
        /// </summary>
        public override void Dispose()
        {

        }

        /// <summary>
        /// Lets bindings re-read every value after the wrapped instance changed without going
        /// through these setters.
        /// </summary>
        public override void ForceRefresh()
        {
            InvokePropertyChanged("Servo1Angle");
            InvokePropertyChanged("Servo2Angle");
            InvokePropertyChanged("Servo3Angle");
            InvokePropertyChanged("VirtualServo1Angle");
            InvokePropertyChanged("VirtualServo2Angle");
            InvokePropertyChanged("VirtualServo3Angle");
            InvokePropertyChanged("CyclicRing");
            InvokePropertyChanged("PitchMix");
            InvokePropertyChanged("RollMix");
            InvokePropertyChanged("NickMix");
            InvokePropertyChanged("CyclicMix");
            InvokePropertyChanged("CyclicRotation");
            InvokePropertyChanged("IncludeRotation");
        }
    }
}
