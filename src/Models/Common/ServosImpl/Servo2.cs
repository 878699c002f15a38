/*
 * Exposes the second servo's neutral point and its positive and negative throws as properties.
 * Each one is backed by a CommonTag Servo2 entry and is read and written through the get/set
 * interface given to the base class.
 */
using Maestro.Interface.Communication;
using Maestro.Interface.Resources;

namespace Maestro.Interface.Models.Common.ServosImpl
{
    public class Servo2 : Servo
    {
        public Servo2(IGetSetValue getSetInterface, ModelBase parent)
            : base(getSetInterface, parent)
        {
        }


        /// <summary>
        /// Neutral is unsigned while both throws are signed, so each property uses the matching
        /// unsigned or signed accessor pair.
        /// </summary>
        public override ushort Neutral
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.Servo2Neutral); }
            set 
            { 
                Interface.SetCommonUnsignedValue(CommonTag.Servo2Neutral, value);
                // The notification follows the write, so a binding that re-reads Neutral goes back
                // through the getter to the interface.
                InvokePropertyChanged("Neutral");
            }
        }

        public override short ThrowPos
        {
            get { return Interface.GetCommonSignedValue(CommonTag.Servo2ThrowPos); }
            set 
            { 
                Interface.SetCommonSignedValue(CommonTag.Servo2ThrowPos, value);
                InvokePropertyChanged("ThrowPos");
            }
        }

        public override short ThrowNeg
        {
            get { return Interface.GetCommonSignedValue(CommonTag.Servo2ThrowNeg); }
            set 
            { 
                Interface.SetCommonSignedValue(CommonTag.Servo2ThrowNeg, value);
                InvokePropertyChanged("ThrowNeg");
            }
        }

    }
}
