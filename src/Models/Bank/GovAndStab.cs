/*
 * Exposes one bank's governor switch and stabilisation settings (angle range, gain, and roll and
 * nick zero offsets) as bindable properties over the bank accessors of Interface. Only GovSwitch
 * is unsigned. The stabilisation values are signed Int16, so the gain and the zero offsets can be
 * written as negative numbers. Each setter writes first and then raises a change notification
 * named after the property.
 */
using System;
using Maestro.Interface.Communication;

namespace Maestro.Interface.Models.Bank
{
    /// <summary>
    /// Описывает модель параметров регулятора оборотов и стабилизации в автоматическом полете  
    /// </summary>
    public class GovAndStab : BankedModelBase
    {
        /// <summary>
        /// Создает новый эеземпляр модели параметров регулятора оборотов и стабилизации
        /// </summary>
        /// <param name="getSetInterface">Интерфейс доступа к параметрам АП</param>
        /// <param name="parent">модель-владелец</param>
        /// <exception cref="ArgumentNullException"><paramref name="parent"/> is <see langword="null" />. </exception>
        public GovAndStab(IGetSetValue getSetInterface, Bank parent) : base(getSetInterface, parent)
        {
        }

        #region Public Properties

        /// <summary>
        /// Возвращает или задает параметр, определяющий работу регулятора оборотов 
        /// </summary>
        public UInt16 GovSwitch
        {
            get
            {
                // GovSwitch is held as a UInt16 code under GovSwitch, and this class attaches no
                // meaning to particular values.
                return Interface.GetBankUnsignedValue(BankNumber, BankTag.GovSwitch);                
            }
            set
            {
                Interface.SetBankUnsignedValue(BankNumber, BankTag.GovSwitch, value);
                InvokePropertyChanged("GovSwitch");
            }
        }

        /// <summary>
        /// Возвращает или задает угловой диапазон сигнала (в пределах которого он нормируется) 
        /// системы стабилизации
        /// </summary>
        public Int16 StabMaxAngle
        {
            get
            {
                // Signed, read under StabMaxAngle for this bank. No range is enforced here.
                return Interface.GetBankSignedValue(BankNumber, BankTag.StabMaxAngle);                
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.StabMaxAngle, value);
                InvokePropertyChanged("StabMaxAngle");
            }
        }

        /// <summary>
        /// Возвращает или задает знак коэффициента усиления в тракте формирования сигнала стабилизации 
        /// по угловой скорости крена
        /// </summary>
        public Int16 StabGain
        {
            get
            {
                // Held as a signed Int16 so that its sign can be set, as its summary describes.
                return Interface.GetBankSignedValue(BankNumber, BankTag.StabGain);                
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.StabGain, value);
                InvokePropertyChanged("StabGain");
            }
        }

        /// <summary>
        /// Возвращает или задает параметр, определяющий настройку нуля сигнала крена 
        /// </summary>
        public Int16 StabZeroRoll
        {
            get
            {
                // The roll and nick zero offsets are separate tags, so setting one does not touch
                // the other.
                return Interface.GetBankSignedValue(BankNumber, BankTag.StabZeroRoll);                
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.StabZeroRoll, value);
                InvokePropertyChanged("StabZeroRoll");
            }
        }

        /// <summary>
        /// Возвращает или задает параметр, определяющий настройку нуля сигнала тангажа 
        /// </summary>
        public Int16 StabZeroNick
        {
            get
            {
                // The nick zero offset is read under StabZeroNick, signed like the roll offset.
                return Interface.GetBankSignedValue(BankNumber, BankTag.StabZeroNick);                
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.StabZeroNick, value);
                // The notification name must match the property name for bound views to update.
                InvokePropertyChanged("StabZeroNick");
            }
        }

        #endregion
    }
}
