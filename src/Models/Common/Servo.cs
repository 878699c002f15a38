/*
 * Declares the neutral and throw settings concrete servo models must implement; construction only
 * forwards the interface and parent to ModelBase.
 */
#region

using Maestro.Interface.Communication;

#endregion

namespace Maestro.Interface.Models.Common
{
    public abstract class Servo : ModelBase
    {
        protected Servo(IGetSetValue getSetInterface, ModelBase parent) : base(getSetInterface, parent) {}

        public abstract ushort Neutral { get; set; }

        public abstract short ThrowPos { get; set; }

        public abstract short ThrowNeg { get; set; }
    }
}
