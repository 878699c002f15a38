/*
 * Maps the fourth servo's neutral point and its positive and negative throws onto their own Servo4
 * tags in the communication layer, overriding the members declared by Servo. Nothing is stored in
 * the object: every get reads through Interface and every set writes through it, then raises a
 * change notification so a bound view rereads the value.
 */
namespace Maestro.Interface.Models.Common.ServosImpl
{
    /// <summary>
    /// 舵机4设置项
    /// </summary>
    public class Servo4 : Servo
    {
        /// <summary>
        /// 舵机4设置项
        /// </summary>
        /// <param name="getSetInterface"></param>
        /// <param name="parent"></param>
        public Servo4(Communication.IGetSetValue getSetInterface, ModelBase parent) : base(getSetInterface, parent)
        {
        }

        /// <summary>
        /// 舵机中立位准点
        /// </summary>
        public override ushort Neutral
        {
            get { return Interface.GetCommonUnsignedValue(Communication.CommonTag.Servo4Neutral); }
            set
            {
                // Writing before notifying matters: a listener that rereads Neutral gets it from
                // Interface, so notifying first would show the old value.
                Interface.SetCommonUnsignedValue(Communication.CommonTag.Servo4Neutral, value);
                InvokePropertyChanged("Neutral");
            }
        }

        /// <summary>
        /// 正向舵量
        /// </summary>
        public override short ThrowPos
        {
            get { return Interface.GetCommonSignedValue(Communication.CommonTag.Servo4ThrowPos); }
            set
            {
                Interface.SetCommonSignedValue(Communication.CommonTag.Servo4ThrowPos, value);
                InvokePropertyChanged("ThrowPos");
            }
        }

        /// <summary>
        /// 反向舵量
        /// </summary>
        public override short ThrowNeg
        {
            get { return Interface.GetCommonSignedValue(Communication.CommonTag.Servo4ThrowNeg); }
            set
            {
                Interface.SetCommonSignedValue(Communication.CommonTag.Servo4ThrowNeg, value);
                InvokePropertyChanged("ThrowNeg");
            }
        }
    }
}
