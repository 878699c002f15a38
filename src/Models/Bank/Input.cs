/*
 * Exposes one bank's stick input shaping as bindable properties. For each axis (nick, roll, tail
 * and pitch) there is a signal steepness and an expo value. A dead band and a dynamics value are
 * shared by nick and roll (cyclic), and the tail has separate ones. Every property is a signed
 * Int16 read and written through the bank accessors of Interface, using this model's BankNumber
 * and a BankTag. Each setter writes first and then raises a change notification named after the
 * property.
 */
using System;
using System.Runtime.CompilerServices;
using Maestro.Interface.Communication;

namespace Maestro.Interface.Models.Bank
{
    /// <summary>
    /// Описывает модель входных параметров
    /// </summary>
    public class Input : BankedModelBase
    {
        /// <summary>
        /// Создает новый эеземпляр модели входных параметров
        /// </summary>
        /// <param name="getSetInterface">Интерфейс доступа к параметрам АП</param>
        /// <param name="parent">модель-владелец</param>
        /// <exception cref="ArgumentNullException"><paramref name="parent"/> is <see langword="null" />. </exception>
        public Input(IGetSetValue getSetInterface, Bank parent) : base(getSetInterface, parent)
        {
        }

        #region Public Properties

        /// <summary>
        /// "Возвращает и задает значение крутизны сигнала от ручки управления углом тангажа, град." 
        /// </summary>
        public Int16 NickAcceleration
        {
            get
            {
                // Property names differ from tags: NickAcceleration is stored under NickAccel, and
                // the other three Acceleration properties shorten their names the same way.
                return Interface.GetBankSignedValue(BankNumber, BankTag.NickAccel);                
            }
            set
            {
                // There is no range check, so any Int16 reaches Interface. A caller converting
                // from double with a cast loses the fraction: (Int16)12.7 becomes 12 and
                // (Int16)-12.7 becomes -12.
                Interface.SetBankSignedValue(BankNumber, BankTag.NickAccel, value);
                // The literal must stay equal to the property name, or bound views won't refresh
                // after a write.
                InvokePropertyChanged("NickAcceleration");
            }
        }

        /// <summary>
        /// "Возвращает и задает значение крутизны сигнала от ручки управления углом крена, град."
        /// </summary>
        public Int16 RollAcceleration
        {
            get
            {
                // Roll steepness has its own tag, so changing it leaves NickAcceleration
                // unchanged.
                return Interface.GetBankSignedValue(BankNumber, BankTag.RollAccel);                
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.RollAccel, value);
                InvokePropertyChanged("RollAcceleration");
            }
        }

        /// <summary>
        /// "Возвращает и задает значение крутизны сигнала от педали, град."
        /// </summary>
        public Int16 TailAcceleration
        {
            get
            {
                // Stored under TailAccel, a tag separate from those used by the tail regulator
                // settings of the bank.
                return Interface.GetBankSignedValue(BankNumber, BankTag.TailAccel);                
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.TailAccel, value);
                InvokePropertyChanged("TailAcceleration");
            }
        }

        /// <summary>
        /// "Возвращает и задает значение крутизны сигнала управления общим шагом"
        /// </summary>
        public Int16 PitchAcceleration
        {
            get
            {
                // Pitch steepness under PitchAccel, signed like the other three axes.
                return Interface.GetBankSignedValue(BankNumber, BankTag.PitchAccel);                
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.PitchAccel, value);
                InvokePropertyChanged("PitchAcceleration");
            }
        }

        /// <summary>
        /// "Возвращает и задает значение перехода сигнала от ручки управления по тангажу к нелинейному"
        /// </summary>
        public Int16 NickExpo
        {
            get
            {
                // Expo values are kept per axis, so setting NickExpo leaves RollExpo, TailExpo and
                // PitchExpo unchanged.
                return Interface.GetBankSignedValue(BankNumber, BankTag.NickExpo);                
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.NickExpo, value);
                InvokePropertyChanged("NickExpo");
            }
        }

        /// <summary>
        /// "Возвращает и задает значение перехода сигнала от ручки управления по крену к нелинейному"
        /// </summary>
        public Int16 RollExpo
        {
            get
            {
                return Interface.GetBankSignedValue(BankNumber, BankTag.RollExpo);                
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.RollExpo, value);
                InvokePropertyChanged("RollExpo");
            }
        }

        /// <summary>
        /// "Возвращает и задает значение перехода сигнала от ручки управления по рысканью к нелинейному"
        /// </summary>
        public Int16 TailExpo
        {
            get
            {
                // The tail expo is read under TailExpo for this bank only.
                return Interface.GetBankSignedValue(BankNumber, BankTag.TailExpo);                
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.TailExpo, value);
                InvokePropertyChanged("TailExpo");
            }
        }

        /// <summary>
        /// "Возвращает и задает значение перехода сигнала от ручки управления общим шагом к нелинейному"
        /// </summary>
        public Int16 PitchExpo
        {
            get
            {
                // PitchExpo closes the group of four per-axis expo values.
                return Interface.GetBankSignedValue(BankNumber, BankTag.PitchExpo);                
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.PitchExpo, value);
                InvokePropertyChanged("PitchExpo");
            }
        }

        /// <summary>
        /// Возвращает или задает зону отсечки сигнала от ручки управления по тангажу и крену
        /// </summary>
        public Int16 CyclicStickDeadBand
        {
            get
            {
                // One cyclic dead band serves both nick and roll. This model has no separate dead
                // band for each cyclic axis.
                return Interface.GetBankSignedValue(BankNumber, BankTag.CyclicDeadband);                
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.CyclicDeadband, value);
                InvokePropertyChanged("CyclicStickDeadBand");
            }
        }

        /// <summary>
        /// Возвращает или задает зону отсечки сигнала от ручки управления по рысканью
        /// </summary>
        public Int16 TailStickDeadBand
        {
            get
            {
                // The tail dead band is kept under its own tag, so it can differ from the cyclic
                // one.
                return Interface.GetBankSignedValue(BankNumber, BankTag.TailDeadband);                
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.TailDeadband, value);
                InvokePropertyChanged("TailStickDeadBand");
            }
        }

        /// <summary>
        /// Возвращает или задает динамику сигнала от ручки управления по тангажу и крену
        /// </summary>
        public Int16 CyclicDynamic
        {
            get
            {
                // Like the dead band, one cyclic dynamics value covers both nick and roll.
                return Interface.GetBankSignedValue(BankNumber, BankTag.CyclicDynamic);                
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.CyclicDynamic, value);
                InvokePropertyChanged("CyclicDynamic");
            }
        }

        /// <summary>
        /// Возвращает или задает динамику сигнала от ручки управления по рысканью
        /// </summary>
        public Int16 TailDynamic
        {
            get
            {
                // Tail dynamics has its own tag, independent of CyclicDynamic.
                return Interface.GetBankSignedValue(BankNumber, BankTag.TailDynamic);                
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.TailDynamic, value);
                // This is the last input property; it is written and announced in the same order
                // as the rest.
                InvokePropertyChanged("TailDynamic");
            }
        }

        #endregion

    }
}
