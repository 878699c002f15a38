/*
 * Read-only servo and swashplate readouts taken from the parent info model's cache through
 * GetCachedInfo, so reading them does not query the unit again.
 */
using Maestro.Interface.Communication;

namespace Maestro.Interface.Models.Info
{
    public class Output : InfoModelBase
    {
        public Output(IGetSetValue getSetInterface, Info parent)
            : base(getSetInterface, parent)
        { }

        public short Servo1 { get { return GetCachedInfo(InfoTag.InfoServo1); } }
        public short Servo2 { get { return GetCachedInfo(InfoTag.InfoServo2); } }
        public short Servo3 { get { return GetCachedInfo(InfoTag.InfoServo3); } }
        public short Servo4 { get { return GetCachedInfo(InfoTag.InfoServo4); } }
        /// <summary>
        /// The cast is unchecked by default, so a negative cached value wraps, e.g. -1 reads as
        /// 65535.
        /// </summary>
        public ushort SwashplatePosition { get { return (ushort)(GetCachedInfo(InfoTag.SwashPosition)); } }
    }
}
