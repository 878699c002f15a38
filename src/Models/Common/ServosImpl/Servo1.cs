/*
 * Exposes the first servo's neutral point and its positive and negative travel through the shared
 * get/set interface, keeping no state of its own. Each getter reads a common tag on every access.
 * Each setter writes the tag and then raises a change notification.
 */
using Maestro.Interface.Communication;

namespace Maestro.Interface.Models.Common.ServosImpl
{
    public class Servo1 : Servo
    {
        public Servo1(IGetSetValue getSetInterface, ModelBase parent) : base(getSetInterface, parent)
        {
        }

        public override ushort Neutral
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.Servo1Neutral); }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.Servo1Neutral, value);
                // The string is the property's own name, so renaming the property without updating
                // this string would leave listeners keyed to the old name.
                InvokePropertyChanged("Neutral");
            }
        }

        /// <summary>
        /// Throws are signed, unlike Neutral, so both throws use the signed interface calls.
        /// </summary>
        public override short ThrowPos
        {
            get { return Interface.GetCommonSignedValue(CommonTag.Servo1ThrowPos); }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.Servo1ThrowPos, value);
                InvokePropertyChanged("ThrowPos");
            }
        }

        public override short ThrowNeg
        {
            get { return Interface.GetCommonSignedValue(CommonTag.Servo1ThrowNeg); }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.Servo1ThrowNeg, value);
                InvokePropertyChanged("ThrowNeg");
            }
        }
    }
}
