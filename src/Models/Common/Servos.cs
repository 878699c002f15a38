/*
 * Groups four servo sub-models with the two servo periods they share. The Servo objects are built
 * once in the constructor on the same value interface, with this model as their parent. The period
 * properties read and write straight through to common values on every access, and raise
 * PropertyChanged after each set.
 */
using Maestro.Interface.Communication;

namespace Maestro.Interface.Models.Common {
    public class Servos : ModelBase {
        private readonly Servo _servo1;
        private readonly Servo _servo2;
        private readonly Servo _servo3;
        private readonly Servo _servo4;

        public Servos(IGetSetValue getSetInterface, ModelBase parent)
            : base(getSetInterface, parent) {
            // Each servo has its own ServosImpl subclass; the properties below return these same
            // instances every time.
            _servo1 = new ServosImpl.Servo1(getSetInterface, this);
            _servo2 = new ServosImpl.Servo2(getSetInterface, this);
            _servo3 = new ServosImpl.Servo3(getSetInterface, this);
            _servo4 = new ServosImpl.Servo4(getSetInterface, this);
        }

        public ushort TailServoPeriod {
            get {
                // Nothing is cached here; each get asks the interface again.
                return Interface.GetCommonUnsignedValue(CommonTag.TailServoPeriod);
            }
            set {
                Interface.SetCommonUnsignedValue(CommonTag.TailServoPeriod, value);
                // Raised on every set, even an unchanged value, because no comparison is made.
                InvokePropertyChanged("TailServoPeriod");
            }
        }

        public ushort CyclicServosPeriod {
            get {
                return Interface.GetCommonUnsignedValue(CommonTag.CyclicServoPeriod);
            }
            set {
                Interface.SetCommonUnsignedValue(CommonTag.CyclicServoPeriod, value);
                InvokePropertyChanged("CyclicServosPeriod");
            }
        }

        public Servo Servo4 {
            get {
                return _servo4;
            }
        }

        public Servo Servo1 {
            get {
                return _servo1;
            }
        }

        public Servo Servo2 {
            get {
                return _servo2;
            }
        }

        public Servo Servo3 {
            get {
                return _servo3;
            }
        }
    }
}
