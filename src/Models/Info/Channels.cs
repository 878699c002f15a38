/*
 * Read-only view of receiver channel values and the active bank. Each property looks up one
 * InfoTag through the inherited GetCachedInfo on every read, so this class stores no values
 * itself.
 */
using System;
using Maestro.Interface.Communication;

namespace Maestro.Interface.Models.Info
{
    public class Channels : InfoModelBase
    {

        public Channels(IGetSetValue getSetInterface, Info parent)
            : base(getSetInterface, parent)
        {
        }

        public short Roll { get { return GetCachedInfo(InfoTag.RxRoll); } }
        public short Nick { get { return GetCachedInfo(InfoTag.RxNick); } }
        public short Tail { get { return GetCachedInfo(InfoTag.RxTail); } }
        public short Pitch { get { return GetCachedInfo(InfoTag.RxPitch); } }
        public short Gain { get { return GetCachedInfo(InfoTag.RxGain); } }
        public short Throttle { get { return GetCachedInfo(InfoTag.RxThrottle); } }
        public short Aux { get { return GetCachedInfo(InfoTag.RxAux); } }
        /// <summary>
        /// The short-to-UInt16 cast reinterprets the bits, so a negative cached value wraps around;
        /// for example, -1 reads back as 65535.
        /// </summary>
        public UInt16 CurrentBank { get { return (UInt16)GetCachedInfo(InfoTag.CurrentBank); } }
    }
}
