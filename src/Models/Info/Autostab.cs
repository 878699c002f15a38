/*
 * Exposes the TargetRoll and TargetNick values as read-only shorts, each fetched through
 * GetCachedInfo by its InfoTag; nothing here writes them.
 */
using Maestro.Interface.Communication;

namespace Maestro.Interface.Models.Info
{
    public class Autostab : InfoModelBase
    {
        public Autostab(IGetSetValue getSetInterface, Info parent) : base(getSetInterface, parent)
        {
        }

        public short TargetRoll { get { return GetCachedInfo(InfoTag.TargetRoll); } }
        public short TargetNick { get { return GetCachedInfo(InfoTag.TargetNick); } }
    }
}
