/*
 * Base of the live-information models: their values come from the last infos their parent Info
 * fetched, not from a new request to the unit.
 */
using Maestro.Interface.Communication;

namespace Maestro.Interface.Models.Info
{
    public class InfoModelBase : ModelBase
    {
        private readonly Info _info;

        public InfoModelBase(IGetSetValue getSetInterface, Info parent)
            : base(getSetInterface, parent)
        {
            _info = parent;
        }

        protected short GetCachedInfo(InfoTag tag)
        {
            return _info.GetCachedValue(tag);
        }
    }
}
