/*
 * Exposes the governor's detection flag, current speed and engagement flag as read-only ushort
 * values, each fetched from the base class's cached info by its InfoTag key.
 */
using Maestro.Interface.Communication;

namespace Maestro.Interface.Models.Info
{
    public class Governor : InfoModelBase
    {
        /// <summary>
        /// Only forwards the value interface and the parent Info to the base class.
        /// </summary>
        public Governor(IGetSetValue getSetInterface, Info parent) : base(getSetInterface, parent)
        {
        }

        public ushort IsDetected
        {
            get { return (ushort) GetCachedInfo(InfoTag.GovIsDetected); }
        }
        public ushort Currentspeed
        {
            get { return (ushort) GetCachedInfo(InfoTag.GovCurSpeed); }
        }
        public ushort IsEngaged
        {
            get { return (ushort) GetCachedInfo(InfoTag.GovIsEngaged); }
        }
    }
}
