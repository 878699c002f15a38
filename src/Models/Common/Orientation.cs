/*
 * Exposes the unit's gyro axes and accelerometer axes as bindable unsigned properties. The model
 * keeps no values of its own: every getter asks the shared IGetSetValue interface for the common
 * value under its tag, and every setter writes through that interface and then raises
 * PropertyChanged. Writing before notifying matters, because a bound view answers the event by
 * reading the getter again and would otherwise show the old value.
 */
using Maestro.Interface.Communication;

namespace Maestro.Interface.Models.Common
{
    public class Orientation : ModelBase
    {
        public Orientation(IGetSetValue getSetInterface, ModelBase parent)
            : base(getSetInterface, parent)
        { }

        public ushort RollAxis
        {
            // Reads live on every access, so two reads can differ if the unit's value changed in
            // between.
            get { return Interface.GetCommonUnsignedValue(CommonTag.RollGyro); }
            set
            {
                // There is no equality check, so setting the current value again still writes it
                // and still raises the event.
                Interface.SetCommonUnsignedValue(CommonTag.RollGyro,value);
                InvokePropertyChanged("RollAxis");
            }
        }

        public ushort NickAxis
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.NickGyro); }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.NickGyro, value);
                InvokePropertyChanged("NickAxis");
            }
        }

        public ushort TailAxis
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.TailGyro); }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.TailGyro, value);
                InvokePropertyChanged("TailAxis");
            }
        }

        /// <summary>
        /// Piro is mapped to its own tag, separate from the tail axis.
        /// </summary>
        public ushort PiroAxis
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.PiroGyro); }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.PiroGyro, value);
                InvokePropertyChanged("PiroAxis");
            }
        }

        /// <summary>
        /// The three accelerometer axes follow the same read-through and write-then-notify pattern
        /// as the gyro axes.
        /// </summary>
        public ushort RollAccelAxis
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.RollAccelAxis); }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.RollAccelAxis, value);
                InvokePropertyChanged("RollAccelAxis");
            }
        }

        public ushort NickAccelAxis
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.NickAccelAxis); }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.NickAccelAxis, value);
                InvokePropertyChanged("NickAccelAxis");
            }
        }

        public ushort VerticalAccelAxis
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.VerticalAccelAxis); }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.VerticalAccelAxis, value);
                InvokePropertyChanged("VerticalAccelAxis");
            }
        }
    }
}
