/*
 * The root model of one unit: it creates the common settings, the three banks and the live
 * information, all over the same interface, and exposes the model type and check mode.
 */
using System.Collections.Generic;
using Maestro.Interface.Communication;
using Maestro.Interface.Models.Common;

namespace Maestro.Interface.Models
{
    /// <summary>
    /// The root of the model tree, so its parent is null.
    /// </summary>
    public class Maestro : ModelBase
    {
        /// <summary>
        /// Sets how many Bank models are built, numbered 0 to 2.
        /// </summary>
        private const byte BankCount = 3;

        private readonly Receiver _receiver;
        private readonly Servos _servos;
        private readonly Ccpm _ccpm;
        private readonly Calibration _calibration;
        private readonly Orientation _orientation;
        private readonly EscConfig _escConfig;
        private readonly Models.Common.Governor _governor;
        private readonly List<Models.Bank.Bank> _banks = new List<Models.Bank.Bank>();
        private readonly Models.Info.Info _info;

        public Maestro(IGetSetValue getSetInterface)
            : base(getSetInterface, null)
        {
            // Every child shares the same interface and takes this model as its parent.
            _receiver = new Receiver(getSetInterface, this);
            _servos = new Servos(getSetInterface, this);
            _ccpm = new Ccpm(getSetInterface, this);
            _calibration = new Calibration(getSetInterface, this);
            _orientation = new Orientation(getSetInterface, this);
            _escConfig = new EscConfig(getSetInterface, this);
            _governor = new Models.Common.Governor(getSetInterface, this);
            // The byte number is the bank byte that bank tags are read with, as SaveToFile does
            // with bank.Number. It never collides with the common bank 0xFF.
            for (byte number = 0; number < BankCount; number++)
                _banks.Add(new Models.Bank.Bank(getSetInterface, this, number));
            _info = new Models.Info.Info(getSetInterface, this);
        }

        public Receiver Receiver { get { return _receiver; } }
        public Servos Servos { get { return _servos; } }
        public Ccpm Ccpm { get { return _ccpm; } }
        public Calibration Calibration { get { return _calibration; } }
        public Orientation Orientation { get { return _orientation; } }
        public EscConfig EscConfig { get { return _escConfig; } }
        public Models.Common.Governor Governor { get { return _governor; } }
        /// <summary>
        /// Returns the internal list itself, so callers that add or remove entries change the
        /// model's banks.
        /// </summary>
        public IList<Models.Bank.Bank> Banks { get { return _banks; } }
        public Models.Info.Info Info { get { return _info; } }

        public ushort ModelType
        {
            // The raw value; MaestroViewModel casts it to the ModelType enum.
            get { return Interface.GetCommonUnsignedValue(CommonTag.ModelType); }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.ModelType, value);
                InvokePropertyChanged("ModelType");
            }
        }

        public ushort CheckMode
        {
            // MaestroViewModel reads any nonzero value as checking and writes only 1 or 0.
            get { return Interface.GetCommonUnsignedValue(CommonTag.CheckMode); }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.CheckMode, value);
                InvokePropertyChanged("CheckMode");
            }
        }
    }
}
