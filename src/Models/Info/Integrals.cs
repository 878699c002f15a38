/*
 * Reports the tail, roll and nick integrator readings as read-only short values, each fetched
 * through the base class's GetCachedInfo with its own InfoTag.
 */
using Maestro.Interface.Communication;

namespace Maestro.Interface.Models.Info
{
    /// <summary>
    /// 积分器信息
    /// </summary>
    public class Integrals : InfoModelBase
    {
        /// <summary>
        /// 积分器信息
        /// </summary>
        /// <param name="getSetInterface"></param>
        /// <param name="parent"></param>
        public Integrals(IGetSetValue getSetInterface, Info parent) : base(getSetInterface, parent)
        {
        }

        /// <summary>
        /// 尾舵积分器值
        /// </summary>
        public short TailIntegral
        {
            // There is no setter, so a bound view can display these readings but cannot write them
            // back through this class.
            get { return GetCachedInfo(InfoTag.TailIntegral); }
        }

        /// <summary>
        /// 横舵积分器值
        /// </summary>
        public short RollIntegral
        {
            get { return GetCachedInfo(InfoTag.RollIntegral); }
        }

        /// <summary>
        /// 纵舵积分器值
        /// </summary>
        public short NickIntegral
        {
            get { return GetCachedInfo(InfoTag.NickIntegal); }
        }
    }
}
