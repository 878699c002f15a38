/*
 * Does for the third servo what Servo4 does for the fourth: Neutral, ThrowPos and ThrowNeg are
 * bound to the Servo3 tags and are read or written through Interface on each access, with no local
 * copy. Neutral goes through the unsigned accessors and both throws through the signed ones,
 * matching the ushort and short types of the overridden properties.
 */
namespace Maestro.Interface.Models.Common.ServosImpl
{
    /// <summary>
    /// 舵机3设置项
    /// </summary>
    public class Servo3 : Servo
    {
        /// <summary>
        /// 舵机3设置项
        /// </summary>
        /// <param name="getSetInterface"></param>
        /// <param name="parent"></param>
        public Servo3(Communication.IGetSetValue getSetInterface, ModelBase parent) : base(getSetInterface, parent)
        {
        }

        /// <summary>
        /// 中立位置
        /// </summary>
        public override ushort Neutral
        {
            get { return Interface.GetCommonUnsignedValue(Communication.CommonTag.Servo3Neutral); }
            set
            {
                Interface.SetCommonUnsignedValue(Communication.CommonTag.Servo3Neutral, value);
                InvokePropertyChanged("Neutral");
            }
        }

        /// <summary>
        /// 舵量正向
        /// </summary>
        public override short ThrowPos
        {
            get { return Interface.GetCommonSignedValue(Communication.CommonTag.Servo3ThrowPos); }
            set
            {
                Interface.SetCommonSignedValue(Communication.CommonTag.Servo3ThrowPos, value);
                // The string must match the property name exactly, or views bound to ThrowPos are
                // not told to reread it.
                InvokePropertyChanged("ThrowPos");
            }
        }

        /// <summary>
        /// 舵量反向
        /// </summary>
        public override short ThrowNeg
        {
            get { return Interface.GetCommonSignedValue(Communication.CommonTag.Servo3ThrowNeg); }
            set
            {
                Interface.SetCommonSignedValue(Communication.CommonTag.Servo3ThrowNeg, value);
                InvokePropertyChanged("ThrowNeg");
            }
        }
    }
}
