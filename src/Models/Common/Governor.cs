/*
 * Exposes the governor settings, each backed by one CommonTag entry: gear ratio and divider,
 * throttle range, ramps, spool-up, the three speeds, the gains and the forward mixes. Like Ccpm,
 * it keeps no state: each getter reads through Interface and each setter writes, then notifies.
 */
using Maestro.Interface.Communication;

namespace Maestro.Interface.Models.Common
{
    /// <summary>
    /// Its parent is the root Maestro model. Each property maps to exactly one CommonTag, though
    /// some names differ from their tags: Div is GovDiv, ThrottleMin is GovMinThrottle, and Gain is
    /// GovP.
    /// </summary>
    public class Governor : ModelBase
    {
        public Governor(IGetSetValue getSetInterface, ModelBase parent)
            : base(getSetInterface, parent)
        {
        }

        public ushort Ratio
        {
            // With Unit as the interface, this reaches the unit only on a cache miss. Otherwise it
            // returns the cached value.
            get { return Interface.GetCommonUnsignedValue(CommonTag.GovRatio); }
            set
            {
                // The bool result of the write is dropped, so the notification below fires even
                // when the unit does not answer. A bound view then reads again and, with Unit,
                // gets the old cached value, since a failed write leaves the cache unchanged.
                Interface.SetCommonUnsignedValue(CommonTag.GovRatio, value);
                // The notified name is a literal and must match the property name, or bound views
                // miss the change.
                InvokePropertyChanged("Ratio");
            }
        }

        /// <summary>
        /// Stored under its own tag. No relation to Ratio is enforced here.
        /// </summary>
        public ushort Div
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.GovDiv); }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.GovDiv, value);
                InvokePropertyChanged("Div");
            }
        }

        /// <summary>
        /// ThrottleMin and ThrottleMax are written separately, and nothing here keeps the minimum
        /// below the maximum.
        /// </summary>
        public ushort ThrottleMin
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.GovMinThrottle); }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.GovMinThrottle, value);
                InvokePropertyChanged("ThrottleMin");
            }
        }

        public ushort ThrottleMax
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.GovMaxThrottle); }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.GovMaxThrottle, value);
                InvokePropertyChanged("ThrottleMax");
            }
        }

        /// <summary>
        /// SpoolupRamp and SpoolupTime map to GovSplupRamp and GovSplupTime.
        /// </summary>
        public ushort SpoolupRamp
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.GovSplupRamp); }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.GovSplupRamp, value);
                InvokePropertyChanged("SpoolupRamp");
            }
        }

        public ushort SpoolupTime
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.GovSplupTime); }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.GovSplupTime, value);
                InvokePropertyChanged("SpoolupTime");
            }
        }

        /// <summary>
        /// Speed1, Speed2 and Speed3 each have their own tag, and no order among them is enforced.
        /// </summary>
        public ushort Speed1
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.GovSpeed1); }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.GovSpeed1, value);
                InvokePropertyChanged("Speed1");
            }
        }

        public ushort Speed2
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.GovSpeed2); }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.GovSpeed2, value);
                InvokePropertyChanged("Speed2");
            }
        }

        public ushort Speed3
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.GovSpeed3); }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.GovSpeed3, value);
                InvokePropertyChanged("Speed3");
            }
        }

        /// <summary>
        /// The signed properties reinterpret the 16 stored bits: 0xFFF6 reads as -10, and -10 is
        /// written back as 0xFFF6.
        /// </summary>
        public short RampUp
        {
            get { return Interface.GetCommonSignedValue(CommonTag.GovRampUp); }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.GovRampUp, value);
                InvokePropertyChanged("RampUp");
            }
        }

        public short RampDown
        {
            get { return Interface.GetCommonSignedValue(CommonTag.GovRampDown); }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.GovRampDown, value);
                InvokePropertyChanged("RampDown");
            }
        }

        public short Gain
        {
            get { return Interface.GetCommonSignedValue(CommonTag.GovP); }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.GovP, value);
                InvokePropertyChanged("Gain");
            }
        }

        /// <summary>
        /// GainI maps to GovI and GainD to GovD, beside Gain on GovP.
        /// </summary>
        public short GainI
        {
            get { return Interface.GetCommonSignedValue(CommonTag.GovI); }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.GovI, value);
                InvokePropertyChanged("GainI");
            }
        }

        public short GainD
        {
            get { return Interface.GetCommonSignedValue(CommonTag.GovD); }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.GovD, value);
                InvokePropertyChanged("GainD");
            }
        }

        /// <summary>
        /// The three forward mixes are signed and may be negative.
        /// </summary>
        public short PitchForward
        {
            get { return Interface.GetCommonSignedValue(CommonTag.GovPitch); }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.GovPitch, value);
                InvokePropertyChanged("PitchForward");
            }
        }

        public short CyclicForward
        {
            get { return Interface.GetCommonSignedValue(CommonTag.GovCyclic); }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.GovCyclic, value);
                InvokePropertyChanged("CyclicForward");
            }
        }

        public short TailForward
        {
            get { return Interface.GetCommonSignedValue(CommonTag.GovTail); }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.GovTail, value);
                InvokePropertyChanged("TailForward");
            }
        }
    }
}
