/*
 * Exposes the receiver's channel assignments and receiver type as bindable properties. Unlike the
 * bank models, every accessor goes through the common accessors of Interface with only a CommonTag
 * and no bank number, so the class has no way to hold different values per bank. Each setter
 * writes the new UInt16 and then raises a change notification named after the property. The class
 * holds no values of its own, and each read goes to Interface again.
 */
using System;
using Maestro.Interface.Communication;

namespace Maestro.Interface.Models.Common
{
    /// <summary>
    /// Описывает модель общих настроек приемника
    /// </summary>
    public class Receiver : ModelBase
    {
        /// <summary>
        /// Создает новый эеземпляр модели общих настроек приемника
        /// </summary>
        /// <param name="getSetInterface">Интерфейс доступа к параметрам АП</param>
        /// <param name="parent">модель-владелец</param>
        /// <exception cref="ArgumentNullException"><paramref name="parent"/> is <see langword="null" />. </exception>
        public Receiver(IGetSetValue getSetInterface, ModelBase parent) : base(getSetInterface, parent)
        {
        }

        #region Public Properties

        /// <summary>
        /// Возвращает или задает канал управления несущим винтом 
        /// </summary>
        public UInt16 ThrottleChannel
        {
            get
            {
                // Channel numbers are UInt16, so they can never be negative here. No upper limit
                // is checked against the number of receiver channels.
                return Interface.GetCommonUnsignedValue(CommonTag.ThrottleChannel);                
            }
            set
            {
                // Each channel setter writes only its own tag, so nothing here stops two functions
                // from being given the same channel number.
                Interface.SetCommonUnsignedValue(CommonTag.ThrottleChannel, value);
                // The string passed here must match the property name exactly; otherwise listeners
                // bound to ThrottleChannel won't refresh.
                InvokePropertyChanged("ThrottleChannel");
            }
        }

        /// <summary>
        /// Возвращает или задает канал управления по крену 
        /// </summary>
        public UInt16 RollChannel
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.RollChannel);                
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.RollChannel, value);
                InvokePropertyChanged("RollChannel");
            }
        }

        /// <summary>
        /// Возвращает или задает канал управления по тангажу 
        /// </summary>
        public UInt16 NickChannel
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.NickChannel);                
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.NickChannel, value);
                InvokePropertyChanged("NickChannel");
            }
        }

        /// <summary>
        /// Возвращает или задает канал управления по рысканью 
        /// </summary>
        public UInt16 TailChannel
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.TailChannel);                
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.TailChannel, value);
                InvokePropertyChanged("TailChannel");
            }
        }

        /// <summary>
        /// Возвращает или задает канал установки угла общего шага лопасти 
        /// </summary>
        public UInt16 GainChannel
        {
            get
            {
                // Read without a bank number, like every property in this class.
                return Interface.GetCommonUnsignedValue(CommonTag.GainChannel);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.GainChannel, value);
                InvokePropertyChanged("GainChannel");
            }
        }

        /// <summary>
        /// Возвращает или задает канал управления шагом (углом установки) лопасти (сумма углов тангажа и конуса) 
        /// </summary>
        public UInt16 PitchChannel
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.PitchChannel);                
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.PitchChannel, value);
                InvokePropertyChanged("PitchChannel");
            }
        }

        /// <summary>
        /// Возвращает или задает канал смены банка 
        /// </summary>
        public UInt16 BankChannel
        {
            get
            {
                // The channel that switches banks is itself a common setting, read like the others
                // without any bank number.
                return Interface.GetCommonUnsignedValue(CommonTag.BankChannel);                
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.BankChannel, value);
                InvokePropertyChanged("BankChannel");
            }
        }

        /// <summary>
        /// Возвращает или задает канал управления по вспомогательному параметру 
        /// </summary>
        public UInt16 AuxChannel
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.AuxChannel);                
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.AuxChannel, value);
                InvokePropertyChanged("AuxChannel");
            }
        }

        /// <summary>
        /// Возвращает или задает тип приемника 
        /// </summary>
        public UInt16 RxType
        {
            get
            {
                // The receiver type travels as a plain UInt16 code, and this class gives no names
                // to its values.
                return Interface.GetCommonUnsignedValue(CommonTag.RxType);                
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.RxType, value);
                // The value is written before it is announced, in the same order as the channel
                // setters above.
                InvokePropertyChanged("RxType");
            }
        }

        #endregion
    }
}
