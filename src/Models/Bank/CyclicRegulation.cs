/*
 * Maps a bank's cyclic stabilisation settings onto the per-bank tags of the get/set interface.
 * Every property passes BankNumber from the base class along with its tag, so values are addressed
 * per bank rather than through common tags. Nothing is cached: a get queries the interface each
 * time, and a set writes first and notifies second, so a listener that reads the value back goes
 * through the interface again. Each property's C# type, short or ushort, decides whether the
 * signed or unsigned interface calls are used.
 */
using Maestro.Interface.Communication;

namespace Maestro.Interface.Models.Bank
{
    /// <summary>
    /// Properties come mostly in Roll and Nick pairs that share one pattern. Adding a setting means
    /// adding a tag and one property whose notification string equals the property's name.
    /// </summary>
    public class CyclicRegulation : BankedModelBase
    {
        public CyclicRegulation(IGetSetValue getSetInterface, Bank parent) : base(getSetInterface, parent)
        {
        }

        /// <summary>
        /// The property name and the tag differ here: Range reads and writes CyclicRxFactor, which
        /// matters when matching interface fields to device tags.
        /// </summary>
        public short Range
        {
            get { return Interface.GetBankSignedValue(BankNumber, BankTag.CyclicRxFactor); }
            set
            {
                // The value is passed through as given, with no range check and no comparison
                // against the current value, so setting an unchanged value still writes and
                // notifies.
                Interface.SetBankSignedValue(BankNumber, BankTag.CyclicRxFactor, value);
                InvokePropertyChanged("Range");
            }
        }

        public ushort RollIntegralGain
        {
            get { return Interface.GetBankUnsignedValue(BankNumber, BankTag.RollI); }
            set
            {
                Interface.SetBankUnsignedValue(BankNumber, BankTag.RollI, value);
                InvokePropertyChanged("RollIntegralGain");
            }
        }
        public ushort RollDerivativeGain
        {
            get { return Interface.GetBankUnsignedValue(BankNumber, BankTag.RollD); }
            set
            {
                Interface.SetBankUnsignedValue(BankNumber, BankTag.RollD, value);
                InvokePropertyChanged("RollDerivativeGain");
            }
        }
        public ushort RollProportionalGain
        {
            get { return Interface.GetBankUnsignedValue(BankNumber, BankTag.RollP); }
            set
            {
                Interface.SetBankUnsignedValue(BankNumber, BankTag.RollP, value);
                InvokePropertyChanged("RollProportionalGain");
            }
        }

        /// <summary>
        /// The dynamic gains RollDp, RollDi, NickDp and NickDi are signed, while the plain P, I, D
        /// and F gains are unsigned. Changing a property's type means switching its Get and Set
        /// calls to match.
        /// </summary>
        public short RollProportionalDynamicGain
        {
            get { return Interface.GetBankSignedValue(BankNumber, BankTag.RollDp); }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.RollDp, value);
                InvokePropertyChanged("RollProportionalDynamicGain");
            }
        }
        public short RollIntegralDynamicGain
        {
            get { return Interface.GetBankSignedValue(BankNumber, BankTag.RollDi); }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.RollDi, value);
                InvokePropertyChanged("RollIntegralDynamicGain");
            }
        }
        public short NickProportionalDynamicGain
        {
            get { return Interface.GetBankSignedValue(BankNumber, BankTag.NickDp); }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.NickDp, value);
                InvokePropertyChanged("NickProportionalDynamicGain");
            }
        }
        public short NickIntegralDynamicGain
        {
            get { return Interface.GetBankSignedValue(BankNumber, BankTag.NickDi); }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.NickDi, value);
                InvokePropertyChanged("NickIntegralDynamicGain");
            }
        }

        /// <summary>
        /// RollF and NickF are separate tags, so the feed-forward gain of each axis is set
        /// independently.
        /// </summary>
        public ushort RollFeedForwardGain
        {
            get { return Interface.GetBankUnsignedValue(BankNumber, BankTag.RollF); }
            set
            {
                Interface.SetBankUnsignedValue(BankNumber, BankTag.RollF, value);
                InvokePropertyChanged("RollFeedForwardGain");
            }
        }

        public ushort NickIntegralGain
        {
            get { return Interface.GetBankUnsignedValue(BankNumber, BankTag.NickI); }
            set
            {
                Interface.SetBankUnsignedValue(BankNumber, BankTag.NickI, value);
                InvokePropertyChanged("NickIntegralGain");
            }
        }
        public ushort NickDerivativeGain
        {
            get { return Interface.GetBankUnsignedValue(BankNumber, BankTag.NickD); }
            set
            {
                Interface.SetBankUnsignedValue(BankNumber, BankTag.NickD, value);
                InvokePropertyChanged("NickDerivativeGain");
            }
        }
        public ushort NickProportionalGain
        {
            get { return Interface.GetBankUnsignedValue(BankNumber, BankTag.NickP); }
            set
            {
                Interface.SetBankUnsignedValue(BankNumber, BankTag.NickP, value);
                InvokePropertyChanged("NickProportionalGain");
            }
        }
        public ushort NickFeedForwardGain
        {
            get { return Interface.GetBankUnsignedValue(BankNumber, BankTag.NickF); }
            set
            {
                Interface.SetBankUnsignedValue(BankNumber, BankTag.NickF, value);
                InvokePropertyChanged("NickFeedForwardGain");
            }
        }

        /// <summary>
        /// MaxIntegral is unsigned and stored under the single CyclicMaxIntegral tag, not as a
        /// Roll/Nick pair.
        /// </summary>
        public ushort MaxIntegral
        {
            get { return Interface.GetBankUnsignedValue(BankNumber, BankTag.CyclicMaxIntegral); }
            set
            {
                Interface.SetBankUnsignedValue(BankNumber, BankTag.CyclicMaxIntegral, value);
                InvokePropertyChanged("MaxIntegral");
            }
        }

        /// <summary>
        /// Relaxation uses two signed tags, CyclicRelaxation and RelaxationNeutral. The second is
        /// exposed as NeutralRelaxationFactor, so keep the string in its setter in step with that
        /// name.
        /// </summary>
        public short RelaxationFactor
        {
            get { return Interface.GetBankSignedValue(BankNumber, BankTag.CyclicRelaxation); }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.CyclicRelaxation, value);
                InvokePropertyChanged("RelaxationFactor");
            }
        }
        public short NeutralRelaxationFactor
        {
            get { return Interface.GetBankSignedValue(BankNumber, BankTag.RelaxationNeutral); }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.RelaxationNeutral, value);
                InvokePropertyChanged("NeutralRelaxationFactor");
            }
        }

        /// <summary>
        /// AgilityRing is a signed per-bank value with no Roll/Nick split.
        /// </summary>
        public short AgilityRing
        {
            get { return Interface.GetBankSignedValue(BankNumber, BankTag.AgilityRing); }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.AgilityRing, value);
                InvokePropertyChanged("AgilityRing");
            }
        }

        /// <summary>
        /// Stop gains are unsigned and split per axis through RollS and NickS.
        /// </summary>
        public ushort RollStopGain
        {
            get { return Interface.GetBankUnsignedValue(BankNumber, BankTag.RollS); }
            set
            {
                Interface.SetBankUnsignedValue(BankNumber, BankTag.RollS, value);
                InvokePropertyChanged("RollStopGain");
            }
        }
        public ushort NickStopGain
        {
            get { return Interface.GetBankUnsignedValue(BankNumber, BankTag.NickS); }
            set
            {
                Interface.SetBankUnsignedValue(BankNumber, BankTag.NickS, value);
                InvokePropertyChanged("NickStopGain");
            }
        }

        /// <summary>
        /// TailDragCompensation is read and written per bank like every other property here. It is
        /// signed, so negative values pass through unchanged.
        /// </summary>
        public short TailDragCompensation
        {
            get { return Interface.GetBankSignedValue(BankNumber, BankTag.TailDragCompensation); }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.TailDragCompensation, value);
                InvokePropertyChanged("TailDragCompensation");
            }
        }
    }
}
