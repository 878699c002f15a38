/*
 * Exposes the motor controller's minimum and zero settings as signed values that read and write
 * straight through the shared interface. Like the other common models, it stores nothing itself
 * and raises PropertyChanged after each write.
 */
using Maestro.Interface.Communication;

namespace Maestro.Interface.Models.Common
{
    public class EscConfig : ModelBase
    {
        public EscConfig(IGetSetValue getSetInterface, ModelBase parent)
            : base(getSetInterface, parent)
        { }

        public short MinValue
        {
            get { return Interface.GetCommonSignedValue(CommonTag.EscMin); }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.EscMin, value);
                InvokePropertyChanged("MinValue");
            }
        }
        /// <summary>
        /// Uses the signed accessors, unlike Orientation, so negative values pass through
        /// unchanged.
        /// </summary>
        public short ZeroValue
        {
            get { return Interface.GetCommonSignedValue(CommonTag.EscZero); }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.EscZero, value);
                InvokePropertyChanged("ZeroValue");
            }
        }
    }
}
