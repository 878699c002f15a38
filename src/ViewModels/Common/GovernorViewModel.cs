/*
 * Presents a Governor model to a form, turning each raw integer field into a display value on read
 * and clamping and scaling the typed value back into the model on write. Every setter writes
 * straight into the shared Instance and then raises a change notice for its own property.
 * ForceRefresh raises every notice at once, so bindings reread after the model has been changed
 * elsewhere. The three speed setters keep Speed1 ≤ Speed2 ≤ Speed3 by assigning a neighbour
 * through that neighbour's own setter, so one edit can ripple across all three.
 */
using Maestro.Interface.Models.Common;

namespace Maestro.Interface.ViewModels.Common
{
    public class GovernorViewModel : ViewModelBase<Governor>
    {
        public GovernorViewModel(Governor instance)
            : base(instance)
        {
        }

        /// <summary>
        /// Form display/modification of the Ratio ushort / 1000 => 0-65.00%
        /// </summary>
        public double Ratio
        {
            // The raw value is stored times 1000, so a raw 32500 reads as 32.5.
            get => Instance.Ratio/1000.0;
            set
            {
                if (value > 65) value = 65;
                if (value < 0) value = 0;
                // Clamping to 0–65 first keeps the product at or below 65000, which fits a ushort.
                // The cast truncates, so 12.3456 becomes 12345 and reads back as 12.345.
                Instance.Ratio = (ushort) (value*1000);
                InvokePropertyChanged(nameof(Ratio));
            }
        }

        /// <summary>
        /// Form display/modification of the Div
        /// </summary>
        public int Div
        {
            get => Instance.Div;
            set
            {
                // Negatives are clamped to zero before the ushort cast, so they cannot wrap to
                // large values.
                if (value < 0) value = 0;
                if (value > 20) value = 20;
                Instance.Div = (ushort) value;
                InvokePropertyChanged(nameof(Div));
            }
        }

        /// <summary>
        /// Form display/modification of the ThrottleMin 1500 => 500.0RPM
        /// </summary>
        public double ThrottleMin
        {
            // The raw value is stored times 3, so a raw 1500 reads as 500.0. The setter's 2500
            // ceiling gives 7500 raw.
            get => Instance.ThrottleMin/3.0;
            set
            {
                if (value > 2500) value = (2500);
                if (value < 500) value = (500);
                // Math.Round is used instead of a plain cast, so 833.4 becomes 2500.2 and then
                // 2500, not 2500 by truncation of a value just below.
                Instance.ThrottleMin = (ushort) (System.Math.Round(value*3.0));
                InvokePropertyChanged(nameof(ThrottleMin));
            }
        }

        /// <summary>
        /// This uses the same times-3 scaling and 500–2500 clamp as ThrottleMin, applied on its
        /// own.
        /// </summary>
        public double ThrottleMax
        {
            get => Instance.ThrottleMax/3.0;
            set
            {
                if (value > 2500) value = (2500);
                if (value < 500) value = (500);
                Instance.ThrottleMax = (ushort) (System.Math.Round(value*3.0));
                InvokePropertyChanged(nameof(ThrottleMax));
            }
        }

        /// <summary>
        /// Form display/modification of the RampUp
        /// </summary>
        public short RampUp
        {
            get => Instance.RampUp;
            set
            {
                // The model keeps the value unscaled. The short is compared against double
                // literals by promotion, and ends up in 5–100.
                if (value > 100.0) value = 100;
                if (value < 5.0) value = 5;
                Instance.RampUp = value;
                InvokePropertyChanged(nameof(RampUp));
            }
        }

        /// <summary>
        /// Form display/modification of the RampDown
        /// </summary>
        public short RampDown
        {
            get => Instance.RampDown;
            set
            {
                if (value > 100.0) value = 100;
                if (value < 5.0) value = 5;
                Instance.RampDown = value;
                InvokePropertyChanged(nameof(RampDown));
            }
        }

        /// <summary>
        /// Form display/modification of the Spoolup Ramp
        /// </summary>
        public ushort SpoolupRamp
        {
            get => Instance.SpoolupRamp;
            set
            {
                // A ushort cannot be negative, so only zero needs raising, to 1. The stored range
                // is 1–10.
                if (value > 10.0) value = 10;
                if (value == 0.0) value = 1;
                Instance.SpoolupRamp = value;
                InvokePropertyChanged(nameof(SpoolupRamp));
            }
        }

        /// <summary>
        /// Form display/modification of the Spoolup Time
        /// </summary>
        public double SpoolupTime
        {
            // The raw value is stored times 500, so a raw 1000 reads as 2.0 and 60 stores as
            // 30000. The setter's cast truncates, so 0.0031 becomes 1 raw.
            get => Instance.SpoolupTime/500.0;
            set
            {
                if (value > 60.0) value = 60;
                if (value < 0.0) value = 0;
                Instance.SpoolupTime = (ushort) (value*500.0);
                InvokePropertyChanged(nameof(SpoolupTime));
            }
        }

        /// <summary>
        /// Form display/modification of the Gain percent
        /// </summary>
        public double Gain
        {
            // Only a floor of zero is applied here. Any upper limit and the Q15 scaling are left
            // to Converters.
            get => Converters.ConvertToQ15Percent(Instance.Gain);
            set
            {
                if (value < 0) value = 0;
                Instance.Gain = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged(nameof(Gain));
            }
        }

        /// <summary>
        /// Form display/modification of the Gain I percent
        /// </summary>
        public double GainI
        {
            get => Converters.ConvertToQ15Percent(Instance.GainI);
            set
            {
                if (value < 0) value = 0;
                Instance.GainI = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged(nameof(GainI));
            }
        }

        /// <summary>
        /// Form display/modification of the Gain D percent
        /// </summary>
        public double GainD
        {
            get => Converters.ConvertToQ15Percent(Instance.GainD);
            set
            {
                if (value < 0) value = 0;
                Instance.GainD = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged(nameof(GainD));
            }
        }

        /// <summary>
        /// Form display/modification of the PitchForward percent
        /// </summary>
        public double PitchForward
        {
            get => Converters.ConvertToQ15Percent(Instance.PitchForward);
            set
            {
                if (value < 0) value = 0;
                Instance.PitchForward = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged(nameof(PitchForward));
            }
        }

        /// <summary>
        /// Form display/modification of the CyclicForward percent
        /// </summary>
        public double CyclicForward
        {
            get => Converters.ConvertToQ15Percent(Instance.CyclicForward);
            set
            {
                if (value < 0) value = 0;
                Instance.CyclicForward = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged(nameof(CyclicForward));
            }
        }

        /// <summary>
        /// Form display/modification of the TailForward percent
        /// </summary>
        public double TailForward
        {
            get => Converters.ConvertToQ15Percent(Instance.TailForward);
            set
            {
                if (value < 0) value = 0;
                Instance.TailForward = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged(nameof(TailForward));
            }
        }

        /// <summary>
        /// Form display/modification of the Speed1 margin value
        /// </summary>
        public double Speed1
        {
            // The raw value is stored times 10. The 500–6500 clamp gives 5000–65000 raw, which
            // fits a ushort. The cast truncates, so 1234.56 reads back as 1234.5.
            get => Instance.Speed1/10.0;
            set
            {
                if (value < 500) value = 500;
                if (value > 6500) value = 6500;

                Instance.Speed1 = (ushort) (value*10.0);
                InvokePropertyChanged(nameof(Speed1));

                // The comparison runs after the write, so it uses the truncated value. Assigning
                // through the Speed2 setter also raises Speed2's notice and lets Speed2 push
                // Speed3 up in turn.
                if (Speed2 < Speed1)
                    Speed2 = Speed1;
            }
        }

        /// <summary>
        /// Form display/modification of the Speed2 margin value
        /// </summary>
        public double Speed2
        {
            get => Instance.Speed2/10.0;
            set
            {
                if (value < 500) value = 500;
                if (value > 6500) value = 6500;

                Instance.Speed2 = (ushort) (value*10.0);
                InvokePropertyChanged(nameof(Speed2));

                // Speed2 adjusts both neighbours. Example: with speeds 500/900/1000, setting
                // Speed1 to 1200 sets Speed2 to 1200, which sets Speed3 to 1200. Speed3's check
                // then sees 1200 equal to 1200 and stops.
                if (Speed3 < Speed2)
                    Speed3 = Speed2;

                // Neighbours are set to exactly the stored value read back, so the equal values
                // end the ripple instead of bouncing between setters.
                if (Speed1 > Speed2)
                    Speed1 = Speed2;
            }
        }

        /// <summary>
        /// Form display/modification of the Speed3 margin value
        /// </summary>
        public double Speed3
        {
            get => Instance.Speed3/10.0;
            set
            {
                if (value < 500) value = 500;
                if (value > 6500) value = 6500;

                Instance.Speed3 = (ushort) (value*10.0);
                InvokePropertyChanged(nameof(Speed3));

                // Lowering Speed2 here can in turn lower Speed1 through Speed2's own setter.
                if (Speed2 > Speed3)
                    Speed2 = Speed3;
            }
        }

        /// <summary>
        /// The view model holds no subscriptions or resources of its own, so there is nothing to
        /// release.
        /// </summary>
        public override void Dispose()
        {
        }

        /// <summary>
        /// Instance is not touched here. This only tells bindings to reread every property, for
        /// example after the model has been reloaded.
        /// </summary>
        public override void ForceRefresh()
        {
            InvokePropertyChanged(nameof(Ratio));
            InvokePropertyChanged(nameof(Div));
            InvokePropertyChanged(nameof(ThrottleMin));
            InvokePropertyChanged(nameof(ThrottleMax));
            InvokePropertyChanged(nameof(RampDown));
            InvokePropertyChanged(nameof(RampUp));
            InvokePropertyChanged(nameof(Gain));
            InvokePropertyChanged(nameof(GainI));
            InvokePropertyChanged(nameof(GainD));
            InvokePropertyChanged(nameof(PitchForward));
            InvokePropertyChanged(nameof(CyclicForward));
            InvokePropertyChanged(nameof(TailForward));
            InvokePropertyChanged(nameof(SpoolupRamp));
            InvokePropertyChanged(nameof(SpoolupTime));
            InvokePropertyChanged(nameof(Speed1));
            InvokePropertyChanged(nameof(Speed2));
            InvokePropertyChanged(nameof(Speed3));
        }

        /// <summary>
        /// Returns a fixed label whatever the values are, so lists or trees that show this object
        /// display the same text for each instance.
        /// </summary>
        public override string ToString()
        {
            return "Governor";
        }
    }
}
