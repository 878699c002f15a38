/*
 * Exposes the tail (yaw) regulator settings of one bank as bindable properties. Each getter asks
 * the shared Interface for the value stored under a BankTag, together with this object's
 * BankNumber. Each setter writes through the same Interface and then raises a change notification
 * carrying the property's name. Int16 properties always use the signed bank accessors and UInt16
 * properties the unsigned ones, so a property's type and its accessor pair must change together.
 * No setter checks the range of what it writes, and the class keeps no copy of any value.
 */
using System;
using Maestro.Interface.Communication;

namespace Maestro.Interface.Models.Bank
{
    /// <summary>
    /// Описывает модель регулировки по рысканью
    /// </summary>
    public class TailRegulation : BankedModelBase
    {
        #region Constructors

        /// <summary>
        /// Создает экземпляр настроек регулировки по рысканью
        /// </summary>
        /// <param name="getSetInterface">Интерфейс доступа к памяти устроиства</param>
        /// <param name="parent">банк, к которому относится регулировка рысканья</param>
        public TailRegulation(IGetSetValue getSetInterface, Bank parent) : base(getSetInterface, parent)
        {
        }

        #endregion
        
        #region Public Properties

        /// <summary>
        /// Возвращает или задает весовой коэффициент области регулирования по рысканью
        /// </summary>
        public Int16 Range
        {
            // Every read calls Interface again, with BankNumber taken from the base class. The
            // property is named Range but is stored under the TailRxFactor tag, so trace it on the
            // device side by that tag.
            get
            {
                return Interface.GetBankSignedValue(BankNumber, BankTag.TailRxFactor);
            }
            set
            {
                // Any Int16 passes through unchecked. A caller that casts from a wider number gets
                // the wrapped value: for example, (Int16)40000 arrives here as -25536.
                Interface.SetBankSignedValue(BankNumber, BankTag.TailRxFactor, value);
                // The notification follows the write, so a listener that rereads Range reaches the
                // getter after the new value has gone to Interface. The literal must stay equal to
                // the property name.
                InvokePropertyChanged("Range");                
            }
        }

        /// <summary>
        /// Возвращает или задает коэффициент интегральной составляющей регулятора по рысканью 
        /// </summary>
        public UInt16 IntegralGain
        {
            get
            {
                // Unsigned, so this value is read and written through the Unsigned bank methods,
                // unlike the signed dynamic factors next to it.
                return Interface.GetBankUnsignedValue(BankNumber, BankTag.TailI);                
            }
            set
            {
                // A negative integral gain can't reach this setter because the value is a UInt16.
                // A cast such as (UInt16)70000 would wrap to 4464 before getting here.
                Interface.SetBankUnsignedValue(BankNumber, BankTag.TailI, value);
                InvokePropertyChanged("IntegralGain");
            }
        }

        /// <summary>
        /// Возвращает или задает коэффициент, управляющий интегральной составляющей регулятора по рысканью 
        /// </summary>
        public Int16 IntegralDynamicGain
        {
            get
            {
                // Signed, unlike IntegralGain, so this dynamic factor may be stored as a negative
                // number under TailDi.
                return Interface.GetBankSignedValue(BankNumber, BankTag.TailDi);                
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.TailDi, value);
                InvokePropertyChanged("IntegralDynamicGain");
            }
        }

        /// <summary>
        /// Возвращает или задает коэффициент, управляющий пропорциональной составляющей регулятора по рысканью 
        /// </summary>
        public Int16 ProportionalDynamicGain
        {
            get
            {
                return Interface.GetBankSignedValue(BankNumber, BankTag.TailDp);                
            }
            set
            {
                // Setting the proportional dynamic factor leaves TailDi untouched, since each
                // dynamic factor has its own tag.
                Interface.SetBankSignedValue(BankNumber, BankTag.TailDp, value);
                InvokePropertyChanged("ProportionalDynamicGain");
            }
        }

        /// <summary>
        /// Возвращает или задает коэффициент производной составляющей регулятора по рысканью 
        /// </summary>
        public UInt16 DerivativeGain
        {
            get
            {
                // Unsigned like IntegralGain, read under TailD for this bank.
                return Interface.GetBankUnsignedValue(BankNumber, BankTag.TailD);                
            }
            set
            {
                Interface.SetBankUnsignedValue(BankNumber, BankTag.TailD, value);
                InvokePropertyChanged("DerivativeGain");
            }
        }

        /// <summary>
        /// Возвращает или задает коэффициент развязки регулятора по рысканью 
        /// </summary>
        public Int16 PitchOffset
        {
            get
            {
                // Stored under TailPitchPrecomp rather than a tag named after PitchOffset.
                return Interface.GetBankSignedValue(BankNumber, BankTag.TailPitchPrecomp);                
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.TailPitchPrecomp, value);
                InvokePropertyChanged("PitchOffset");
            }
        }

        /// <summary>
        /// Возвращает или задает постоянную времени интегрирования в интегральной составляющей 
        /// регулятора по рысканью 
        /// </summary>
        public UInt16 MaxIntegral
        {
            get
            {
                // Unsigned value under TailMaxIntegral. This class puts no upper bound on it.
                return Interface.GetBankUnsignedValue(BankNumber, BankTag.TailMaxIntegral);                
            }
            set
            {
                Interface.SetBankUnsignedValue(BankNumber, BankTag.TailMaxIntegral, value);
                InvokePropertyChanged("MaxIntegral");
            }
        }

        /// <summary>
        /// Возвращает или задает коэффициент, определяющий степень парирования угловой скорости 
        /// по рысканью дестабилизирующими факторами (движения фюзеляжа, ветер и т. п.) 
        /// </summary>
        public Int16 GainA
        {
            get
            {
                // GainA and GainB are separate signed tags, so setting one leaves the other as it
                // was.
                return Interface.GetBankSignedValue(BankNumber, BankTag.TailGainA);                
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.TailGainA, value);
                InvokePropertyChanged("GainA");
            }
        }

        /// <summary>
        /// Возвращает или задает коэффициент, учитывающий влияние реакции рулевого привода при определении 
        /// сигнала датчика угловой скорости в тракте обработки сигнала датчика угловой скорости 
        /// по рысканью 
        /// </summary>
        public Int16 GainB
        {
            get
            {
                return Interface.GetBankSignedValue(BankNumber, BankTag.TailGainB);                
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.TailGainB, value);
                InvokePropertyChanged("GainB");
            }
        }

        /// <summary>
        /// Возвращает или задает коэффициент, определяющий постоянную времени фильтра низких частот 
        /// в фильтрах сигналов датчика угловой скорости 
        /// по рысканью 
        /// </summary>
        public Int16 TailRelaxation
        {
            get
            {
                // Here the property name and the tag name are the same, TailRelaxation.
                return Interface.GetBankSignedValue(BankNumber, BankTag.TailRelaxation);                
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.TailRelaxation, value);
                InvokePropertyChanged("TailRelaxation");
            }
        }

        /// <summary>
        /// Возвращает или задает коэффициент предварения по наклонам 
        /// </summary>
        public Int16 CyclicPrecomp
        {
            get
            {
                // Signed, read under TailCyclicPrecomp for this bank.
                return Interface.GetBankSignedValue(BankNumber, BankTag.TailCyclicPrecomp);                
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.TailCyclicPrecomp, value);
                InvokePropertyChanged("CyclicPrecomp");
            }
        }

        /// <summary>
        /// Возвращает или задает коэффициент, определяющий усиление по изменению положения ручки управления по рысканью 
        /// путем коррекции выходного сигнала системы управления 
        /// </summary>
        public UInt16 FeedForwardGain
        {
            get
            {
                // FeedForwardGain is kept under the short tag TailF and is unsigned, so it cannot
                // be written as negative.
                return Interface.GetBankUnsignedValue(BankNumber, BankTag.TailF);                
            }
            set
            {
                Interface.SetBankUnsignedValue(BankNumber, BankTag.TailF, value);
                InvokePropertyChanged("FeedForwardGain");
            }
        }

        /// <summary>
        /// Возвращает или задает угловую отсечку сигнала тахогенератора (датчика угловой скорости по рысканью)
        /// </summary>
        public UInt16 StopGain
        {
            get
            {
                // Unsigned, under TailStopGain. A zero is written as given, with no special
                // handling here.
                return Interface.GetBankUnsignedValue(BankNumber, BankTag.TailStopGain);                
            }
            set
            {
                Interface.SetBankUnsignedValue(BankNumber, BankTag.TailStopGain, value);
                InvokePropertyChanged("StopGain");
            }
        }

        /// <summary>
        /// Возвращает или задает параметр передачи ручки управления тягой несущего винта на винт управления по рысканью
        /// </summary>
        public Int16 Asymmetry
        {
            get
            {
                // Signed, so the transfer from the main rotor stick can be written with either
                // sign.
                return Interface.GetBankSignedValue(BankNumber, BankTag.TailAsymmetry);                
            }
            set
            {
                // As in every setter here, the write to Interface comes first and the notification
                // with the matching name follows.
                Interface.SetBankSignedValue(BankNumber, BankTag.TailAsymmetry, value);
                InvokePropertyChanged("Asymmetry");
            }
        }

        #endregion
       }

       
}
