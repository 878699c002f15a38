/*
 * Presents one bank's cyclic regulation settings to the WPF view in display units, converting each
 * field of the wrapped CyclicRegulation model on every get and set while keeping no copy of the
 * gains itself. Roll gains lead: while IsRatio is on, changing a roll gain reapplies Ratio, which
 * rewrites every matching nick gain as Ratio times that roll gain. The ratio state is worked out
 * from the model at construction and again in ForceRefresh, by checking whether every nick/roll
 * gain pair has the same quotient. CyclicGain and the two agility values are derived from other
 * properties, and their setters write through those properties. Each setter raises change
 * notifications for its property and for the values derived from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Maestro.Interface.Models.Bank;

namespace Maestro.Interface.ViewModels.Bank
{
    public class CyclicRegulationViewModel : ViewModelBase<CyclicRegulation>
    {
        #region Private Fields
        /// <summary>
        /// Whether nick gains are locked to Ratio times the matching roll gains; the Ratio setter
        /// reads it to decide whether to rewrite them.
        /// </summary>
        private bool _isRatio;
        /// <summary>
        /// Last value passed through the Ratio setter; it is null until the first assignment.
        /// </summary>
        private double? _ratio;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates the instance.
        /// </summary>
        /// <param name="instance">The value.</param>
        public CyclicRegulationViewModel(CyclicRegulation instance)
            : base(instance)
        {
            // Inspect the values already loaded in the model to decide whether the nick gains
            // follow the roll gains at one fixed ratio.
            var ratio = FindRatio();
            if (!ratio.HasValue) return;

            // Setting IsRatio first applies the stored ratio, still null and so treated as 1,
            // which copies the roll gains onto the nick gains. Assigning the found ratio next
            // rescales them, so the nick gains end up as ratio times roll. With no common ratio,
            // the lock stays off and no gain is written.
            IsRatio = true;
            Ratio = ratio;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets/Sets the range.
        /// </summary>
        public double Range
        {
            // Range is not clamped; Converters does all of the conversion to and from degrees per
            // second.
            get { return Converters.ConvertToDegreePerSecond(Instance.Range); }
            set
            {
                Instance.Range = Converters.ConvertFromDegreePerSecond(value);
                InvokePropertyChanged("Range");
            }
        }

        /// <summary>
        /// Gets/Sets the cyclic gain.
        /// </summary>
        public double CyclicGain
        {
            // Average of the two proportional gains; for example, roll 40 and nick 30 give 35.
            get { return (RollProportionalGain + NickProportionalGain) / 2; }
            set
            {
                // The requested average is limited to 10..60 before the offset is worked out.
                if (value < 10) value = 10;
                else if (value > 60) value = 60;

                var diff = value - CyclicGain;

                // Unlocking first stops the roll setter below from rescaling the nick gain, so
                // both gains move by the same offset. Example: from roll 40 and nick 30, setting
                // 45 gives a diff of 10, so roll becomes 50 and nick 40.
                IsRatio = false;
                RollProportionalGain += diff;
                NickProportionalGain += diff;

                InvokePropertyChanged("CyclicGain");
                InvokePropertyChanged("RollProportionalGain");
                InvokePropertyChanged("NickProportionalGain");
            }
        }

        /// <summary>
        /// Gets/Sets the roll gain.
        /// </summary>
        public double RollProportionalGain
        {
            // The proportional, integral, derivative, feed-forward, stop and MaxIntegral gains use
            // the UnsignedQ15 converter pair, while the dynamic gains, relaxation, agility ring
            // and tail values use the Q15 pair.
            get { return Converters.ConvertToUnsignedQ15Percent(Instance.RollProportionalGain); }
            set
            {
                // Roll setters capture Ratio and reassign it after writing. While IsRatio is on,
                // that reassignment rewrites all seven nick gains from the new roll values. If
                // Ratio was null, the reassignment stores 1.
                var savedRatio = Ratio;
                Instance.RollProportionalGain = Converters.ConvertFromUnsignedQ15Percent(value);
                InvokePropertyChanged("RollProportionalGain");
                InvokePropertyChanged("CyclicGain");
                Ratio = savedRatio;
            }
        }

        /// <summary>
        /// Gets/Sets the roll dynamic proportional gain.
        /// </summary>
        public double RollDynamicProportionalGain
        {
            get { return Converters.ConvertToQ15Percent(Instance.RollProportionalDynamicGain); }
            set
            {
                // Negative values are raised to 0 before the ratio is captured, so the nick side
                // is derived from the clamped value.
                if (value < 0) value = 0;
                var savedRatio = Ratio;

                Instance.RollProportionalDynamicGain = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("RollDynamicProportionalGain");
                Ratio = savedRatio;
            }
        }

        /// <summary>
        /// Gets/Sets the pitch dynamic proportional gain.
        /// </summary>
        public double NickDynamicProportionalGain
        {
            get { return Converters.ConvertToQ15Percent(Instance.NickProportionalDynamicGain); }
            set
            {
                // Nick setters change neither Ratio nor IsRatio. Editing one while the lock is on
                // leaves the lock set, and that pair keeps its new value until a roll setter or
                // IsRatio reapplies the ratio.
                if (value < 0) value = 0;

                Instance.NickProportionalDynamicGain = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("NickDynamicProportionalGain");
            }
        }

        /// <summary>
        /// Gets/Sets the roll_dperiod.
        /// </summary>
        public double RollDynamicIntegralGain
        {
            get { return Converters.ConvertToQ15Percent(Instance.RollIntegralDynamicGain); }
            set
            {
                if (value < 0) value = 0;

                // The same capture-and-reapply of Ratio as the other roll setters, applied after
                // the zero floor.
                var savedRatio = Ratio;
                Instance.RollIntegralDynamicGain = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("RollDynamicIntegralGain");
                Ratio = savedRatio;
            }
        }

        /// <summary>
        /// Gets/Sets the nick_dperiod.
        /// </summary>
        public double NickDynamicIntegralGain
        {
            get { return Converters.ConvertToQ15Percent(Instance.NickIntegralDynamicGain); }
            set
            {
                if (value < 0) value = 0;

                Instance.NickIntegralDynamicGain = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("NickDynamicIntegralGain");
            }
        }

        /// <summary>
        /// Gets/Sets the roll_i.
        /// </summary>
        public double RollIntegralGain
        {
            get { return Converters.ConvertToUnsignedQ15Percent(Instance.RollIntegralGain); }
            set
            {
                var savedRatio = Ratio;
                Instance.RollIntegralGain = Converters.ConvertFromUnsignedQ15Percent(value);
                InvokePropertyChanged("RollIntegralGain");
                Ratio = savedRatio;
            }
        }

        /// <summary>
        /// Gets/Sets the roll_d.
        /// </summary>
        public double RollDerivativeGain
        {
            get { return Converters.ConvertToUnsignedQ15Percent(Instance.RollDerivativeGain); }
            set
            {
                var savedRatio = Ratio;
                Instance.RollDerivativeGain = Converters.ConvertFromUnsignedQ15Percent(value);
                InvokePropertyChanged("RollDerivativeGain");
                Ratio = savedRatio;
            }
        }

        /// <summary>
        /// Gets/Sets the roll_gyro_stop.
        /// </summary>
        public double RollStopGain
        {
            get { return Converters.ConvertToUnsignedQ15Percent(Instance.RollStopGain); }
            set
            {
                // Stop gain is part of the ratio lock and of FindRatio, so its nick counterpart
                // follows it.
                var savedRatio = Ratio;
                Instance.RollStopGain = Converters.ConvertFromUnsignedQ15Percent(value);
                InvokePropertyChanged("RollStopGain");
                Ratio = savedRatio;
            }
        }

        /// <summary>
        /// Gets/Sets the roll_ff.
        /// </summary>
        public double RollFeedForwardGain
        {
            get { return Converters.ConvertToUnsignedQ15Percent(Instance.RollFeedForwardGain); }
            set
            {
                var savedRatio = Ratio;
                Instance.RollFeedForwardGain = Converters.ConvertFromUnsignedQ15Percent(value);
                InvokePropertyChanged("RollFeedForwardGain");
                Ratio = savedRatio;
            }
        }

        /// <summary>
        /// Gets/Sets the nick_gyro_gain.
        /// </summary>
        public double NickProportionalGain
        {
            get { return Converters.ConvertToUnsignedQ15Percent(Instance.NickProportionalGain); }
            set
            {
                // CyclicGain is also notified because the average includes this value.
                Instance.NickProportionalGain = Converters.ConvertFromUnsignedQ15Percent(value);
                InvokePropertyChanged("NickProportionalGain");
                InvokePropertyChanged("CyclicGain");
            }
        }

        /// <summary>
        /// Gets/Sets the nick_gyro_stop.
        /// </summary>
        public double NickStopGain
        {
            get { return Converters.ConvertToUnsignedQ15Percent(Instance.NickStopGain); }
            set
            {
                Instance.NickStopGain = Converters.ConvertFromUnsignedQ15Percent(value);
                InvokePropertyChanged("NickStopGain");
            }
        }

        /// <summary>
        /// Gets/Sets the nick_i.
        /// </summary>
        public double NickIntegralGain
        {
            get { return Converters.ConvertToUnsignedQ15Percent(Instance.NickIntegralGain); }
            set
            {
                Instance.NickIntegralGain = Converters.ConvertFromUnsignedQ15Percent(value);
                InvokePropertyChanged("NickIntegralGain");
            }
        }

        /// <summary>
        /// Gets/Sets the nick_d.
        /// </summary>
        public double NickDerivativeGain
        {
            get { return Converters.ConvertToUnsignedQ15Percent(Instance.NickDerivativeGain); }
            set
            {
                Instance.NickDerivativeGain = Converters.ConvertFromUnsignedQ15Percent(value);
                InvokePropertyChanged("NickDerivativeGain");
            }
        }

        /// <summary>
        /// Gets/Sets the nick_ff.
        /// </summary>
        public double NickFeedForwardGain
        {
            get { return Converters.ConvertToUnsignedQ15Percent(Instance.NickFeedForwardGain); }
            set
            {
                Instance.NickFeedForwardGain = Converters.ConvertFromUnsignedQ15Percent(value);
                InvokePropertyChanged("NickFeedForwardGain");
            }
        }

        /// <summary>
        /// Gets/Sets the maximum integrator.
        /// </summary>
        public double MaxIntegral
        {
            // MaxIntegral has no nick counterpart, so it stays outside both the ratio lock and
            // FindRatio.
            get { return Converters.ConvertToUnsignedQ15Percent(Instance.MaxIntegral); }
            set
            {
                Instance.MaxIntegral = Converters.ConvertFromUnsignedQ15Percent(value);
                InvokePropertyChanged("MaxIntegral");
            }
        }

        /// <summary>
        /// Gets/Sets the filter_value.
        /// </summary>
        public double RelaxationFactor
        {
            get { return Converters.ConvertToQ15Percent(Instance.RelaxationFactor); }
            set
            {
                // Values below 95 are raised to 95; there is no upper limit.
                if (value < 95) value = 95;

                Instance.RelaxationFactor = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("RelaxationFactor");
                // Agility is derived from this value, so its binding is refreshed as well.
                InvokePropertyChanged("Agility");
            }
        }

        /// <summary>
        /// Gets/Sets the neutral filter_value.
        /// </summary>
        public double NeutralRelaxationFactor
        {
            get { return Converters.ConvertToQ15Percent(Instance.NeutralRelaxationFactor); }
            set
            {
                if (value < 95) value = 95;

                Instance.NeutralRelaxationFactor = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("NeutralRelaxationFactor");
                InvokePropertyChanged("NeutralAgility");
            }
        }

        /// <summary>
        /// Gets/Sets the agility derived from the filter_value.
        /// </summary>
        public double Agility
        {
            // Example: RelaxationFactor 99.5 gives (100 − 99.5) × 100 = 50, rounded to a whole
            // number. RelaxationFactor only has a floor of 95, so it can read as up to 500.
            get { return Math.Round((100 - RelaxationFactor)*100); }
            set
            {
                if (value < 0) value = 0;
                else if (value > 100) value = 100;

                // Maps agility 0..100 onto RelaxationFactor 100..99; for example, 50 becomes 99.5.
                // This goes through the RelaxationFactor setter, whose 95 floor never triggers in
                // this range.
                RelaxationFactor = 100 - value/100;
                InvokePropertyChanged("RelaxationFactor");
                InvokePropertyChanged("Agility");
            }
        }

        /// <summary>
        /// Gets/Sets the neutral agility derived from the neutral filter_value.
        /// </summary>
        public double NeutralAgility
        {
            // Same mapping as Agility but over NeutralRelaxationFactor; for example, 99.8 reads as
            // 20.
            get { return Math.Round((100 - NeutralRelaxationFactor)*100); }
            set
            {
                if (value < 0) value = 0;
                else if (value > 100) value = 100;

                // Agility 20 becomes 99.8 here, passing through the NeutralRelaxationFactor
                // setter.
                NeutralRelaxationFactor = 100 - value/100;
                InvokePropertyChanged("NeutralRelaxationFactor");
                InvokePropertyChanged("NeutralAgility");
            }
        }

        /// <summary>
        /// Gets/Sets the agility_ring.
        /// </summary>
        public double AgilityRing
        {
            get { return Converters.ConvertToQ15Percent(Instance.AgilityRing); }
            set
            {
                // Negative values become 0; there is no upper limit.
                if (value < 0) value = 0;

                Instance.AgilityRing = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("AgilityRing");
            }
        }

        /// <summary>
        /// Gets/Sets a flag of the roll/pitch ratio is equal.
        /// </summary>
        public bool IsRatio
        {
            get { return _isRatio; }
            set
            {
                // The flag is stored before Ratio is reassigned because the Ratio setter reads it
                // to decide whether to rewrite the nick gains. Turning the lock off leaves all
                // gains unchanged.
                _isRatio = value;
                if (value) Ratio = _ratio;

                InvokePropertyChanged("IsRatio");
                InvokePropertyChanged("IsNotRatio");
                InvokePropertyChanged("Ratio");
            }
        }

        /// <summary>
        /// Gets/Sets a flag of the roll/pitch ratio is NOT equal.
        /// </summary>
        public bool IsNotRatio
        {
            get { return !IsRatio; }
            set
            {
                // Delegates to IsRatio so the two flags are always opposite; the notifications
                // that follow repeat ones IsRatio has already raised.
                IsRatio = !value;
                InvokePropertyChanged("IsNotRatio");
                InvokePropertyChanged("Ratio");
            }
        }

        /// <summary>
        /// Gets/Sets the tail drag compensation.
        /// </summary>
        public double TailDragCompensation
        {
            get { return Converters.ConvertToQ15Percent(Instance.TailDragCompensation); }
            set
            {
                // No clamping; the value passes straight through Converters.
                Instance.TailDragCompensation = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("TailDragCompensation");
            }
        }

        /// <summary>
        /// Gets/Sets the _ratio between roll/pitch cyclic gain.
        /// </summary>
        public double? Ratio
        {
            get { return _ratio; }
            set
            {
                // Null becomes 1 and negatives become 0 before use, so a stored ratio is never
                // negative.
                if (!value.HasValue) value = 1;
                else if (value < 0) value = 0;

                // Each nick gain is recomputed from the current roll gain; for example, ratio 0.8
                // with roll proportional 50 sets nick proportional to 40. Each nick setter raises
                // its own notification. When unlocked, only the stored ratio changes.
                if (IsRatio)
                {
                    NickDerivativeGain = value.Value*RollDerivativeGain;
                    NickFeedForwardGain = value.Value*RollFeedForwardGain;
                    NickIntegralGain = value.Value*RollIntegralGain;
                    NickProportionalGain = value.Value*RollProportionalGain;

                    NickDynamicIntegralGain = value.Value*RollDynamicIntegralGain;
                    NickDynamicProportionalGain = value.Value*RollDynamicProportionalGain;

                    NickStopGain = value.Value*RollStopGain;
                }
                // Stored after the gains are written and after clamping, so _ratio holds the value
                // that was actually applied.
                _ratio = value;
                InvokePropertyChanged("Ratio");
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Finds the Ratio between roll and pitch.
        /// </summary>
        /// <returns>If no exact ratio could be found, this value will be set to null.</returns>
        private double? FindRatio()
        {
            // Quotient of each nick/roll pair. A zero roll gain gives NaN when the nick gain is
            // also zero, and an infinity otherwise.
            var quotients = new List<double>
                      	{
                      		NickProportionalGain/RollProportionalGain,
                      		NickIntegralGain/RollIntegralGain,
                      		NickDerivativeGain/RollDerivativeGain,
                      		NickFeedForwardGain/RollFeedForwardGain,

                      		NickDynamicIntegralGain/RollDynamicIntegralGain,
                      		NickDynamicProportionalGain/RollDynamicProportionalGain,

                      		NickStopGain/RollStopGain
                      	};
            // Quotients may differ by up to 0.001 and still count as one ratio.
            return FindRatio(quotients, 0.001);
        }

        /// <summary>
        /// Finds the common ratio of all values in a list.
        /// </summary>
        /// <param name="values">The List in which the ratio should be found.</param>
        /// <param name="epsilon">Rounding accuracy.</param>
        /// <returns>The common ratio, or null if the values differ.</returns>
        private double? FindRatio(List<double> values, double epsilon)
        {
            // A negative epsilon is made positive so the comparison below still acts as a
            // tolerance.
            epsilon = Math.Abs(epsilon);
            // Null or empty input gives null, meaning no common ratio.
            if (values == null || !values.Any()) return null;

            // The first non-NaN quotient is the reference. If every quotient is NaN, because all
            // pairs are zero, the reference falls back to 1.
            var reference = values.Any(d => !Double.IsNaN(d)) ? values.First(d => !Double.IsNaN(d)) : 1;
            // NaN entries are ignored, and any other entry further than epsilon from the reference
            // gives null. Example: 0.8, NaN and 0.8004 give 0.8, while 0.8 and 0.9 give null.
            return values.Any(d => !Double.IsNaN(d) && Math.Abs(d - reference) > epsilon) ? null : (double?) reference;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Releases all resources used by this ViewModel.
        /// </summary>
        public override void Dispose()
        {
        }

        /// <summary>
        /// Forces the ViewModel to update all Properties.
        /// </summary>
        public override void ForceRefresh()
        {
            // The lock is recomputed from what the model now holds, as in the constructor; when a
            // ratio is found, the nick gains are rewritten as that ratio times the roll gains.
            var ratio = FindRatio();
            if (ratio.HasValue)
            {
                IsRatio = true;
                Ratio = ratio.Value;
            }
            else
            {
                // Without a common ratio the lock is turned off first, so assigning null only
                // stores 1 as the ratio and writes no gains.
                IsRatio = false;
                Ratio = null;
            }

            // Every listed binding is notified so the view rereads each displayed value from the
            // model.
            InvokePropertyChanged("Ratio");
            InvokePropertyChanged("IsRatio");
            InvokePropertyChanged("IsNotRatio");

            InvokePropertyChanged("Range");
            InvokePropertyChanged("CyclicGain");

            InvokePropertyChanged("RollProportionalGain");
            InvokePropertyChanged("RollIntegralGain");
            InvokePropertyChanged("RollDerivativeGain");
            InvokePropertyChanged("RollFeedForwardGain");
            InvokePropertyChanged("RollStopGain");

            InvokePropertyChanged("NickProportionalGain");
            InvokePropertyChanged("NickIntegralGain");
            InvokePropertyChanged("NickDerivativeGain");
            InvokePropertyChanged("NickFeedForwardGain");
            InvokePropertyChanged("NickStopGain");

            InvokePropertyChanged("MaxIntegral");

            InvokePropertyChanged("RelaxationFactor");
            InvokePropertyChanged("NeutralRelaxationFactor");

            InvokePropertyChanged("NickDynamicIntegralGain");
            InvokePropertyChanged("RollDynamicIntegralGain");
            InvokePropertyChanged("NickDynamicProportionalGain");
            InvokePropertyChanged("RollDynamicProportionalGain");
            InvokePropertyChanged("Agility");
            InvokePropertyChanged("NeutralAgility");

            InvokePropertyChanged("TailDragCompensation");
            InvokePropertyChanged("AgilityRing");
        }
        #endregion
    }
}
