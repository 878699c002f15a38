/*
 * Exposes the swashplate mixing settings as signed 16-bit properties, each backed by one CommonTag
 * entry: the three servo angles, the cyclic ring, the pitch, roll and nick mix ratios, and the
 * cyclic rotation. Each getter asks Interface for the current value, and each setter writes it
 * back and then raises PropertyChanged with the property's own name. The object keeps no state of
 * its own, so every view bound to it sees whatever value the communication layer holds. Each
 * setter writes only its own tag and never touches another property.
 */
using Maestro.Interface.Communication;

namespace Maestro.Interface.Models
{
    /// <summary>
    /// CCPM模式选项
    /// </summary>
    public class Ccpm : ModelBase
    {
        /// <summary>
        /// CCPM模式选项
        /// </summary>
        /// <param name="getSetInterface"></param>
        /// <param name="parent"></param>
        public Ccpm(IGetSetValue getSetInterface, ModelBase parent)
            : base(getSetInterface, parent)
        {
        }

        /// <summary>
        /// 舵机1角度
        /// </summary>
        public short Servo1Angle
        {
            // The short type limits values to -32768 through 32767, and no tighter range for an
            // angle is applied here.
            get { return Interface.GetCommonSignedValue(CommonTag.CcpmS1Angle); }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.CcpmS1Angle, value);
                // Notifying after the write lets a bound view reread Servo1Angle from Interface
                // and get the new value rather than the old one.
                InvokePropertyChanged("Servo1Angle");
            }
        }

        /// <summary>
        /// 舵机2角度
        /// </summary>
        public short Servo2Angle
        {
            get { return Interface.GetCommonSignedValue(CommonTag.CcpmS2Angle); }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.CcpmS2Angle, value);
                InvokePropertyChanged("Servo2Angle");
            }
        }

        /// <summary>
        /// 舵机3角度
        /// </summary>
        public short Servo3Angle
        {
            get { return Interface.GetCommonSignedValue(CommonTag.CcpmS3Angle); }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.CcpmS3Angle, value);
                InvokePropertyChanged("Servo3Angle");
            }
        }

        /// <summary>
        /// 周期混控比例
        /// </summary>
        public short CyclicRing
        {
            get { return Interface.GetCommonSignedValue(CommonTag.CcpmCyclicRing); }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.CcpmCyclicRing, value);
                InvokePropertyChanged("CyclicRing");
            }
        }

        /// <summary>
        /// 螺距混控比例
        /// </summary>
        public short PitchMix
        {
            // Tag and property names do not line up one to one: PitchMix, RollMix and NickMix use
            // the CcpmPitchMixer, CcpmRollMixer and CcpmNickMixer tags, and CyclicRotation uses
            // CcpmRotation.
            get { return Interface.GetCommonSignedValue(CommonTag.CcpmPitchMixer); }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.CcpmPitchMixer, value);
                InvokePropertyChanged("PitchMix");
            }
        }

        /// <summary>
        /// 横混控比例
        /// </summary>
        public short RollMix
        {
            get { return Interface.GetCommonSignedValue(CommonTag.CcpmRollMixer); }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.CcpmRollMixer, value);
                InvokePropertyChanged("RollMix");
            }
        }

        /// <summary>
        /// 纵混控比例
        /// </summary>
        public short NickMix
        {
            get { return Interface.GetCommonSignedValue(CommonTag.CcpmNickMixer); }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.CcpmNickMixer, value);
                InvokePropertyChanged("NickMix");
            }
        }

        /// <summary>
        /// 周期旋转
        /// </summary>
        public short CyclicRotation
        {
            get { return Interface.GetCommonSignedValue(CommonTag.CcpmRotation); }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.CcpmRotation, value);
                InvokePropertyChanged("CyclicRotation");
            }
        }
    }
}
