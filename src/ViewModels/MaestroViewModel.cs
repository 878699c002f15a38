/*
 * The view model of the whole unit, given to both the Basic wizard and the Advanced view. Besides
 * its children it copies the flown bank onto the others, saves every value to a text file,
 * reverses the cyclic servos, and switches the unit's check mode while the swash step is shown.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Maestro.Interface.Communication;
using Maestro.Interface.Resources;
using Maestro.Interface.ViewModels.Bank;
using Maestro.Interface.ViewModels.Common;
using Maestro.Interface.ViewModels.Info;
using Microsoft.Win32;

namespace Maestro.Interface.ViewModels
{
    public class MaestroViewModel : ViewModelBase<Models.Maestro>
    {
        private readonly InfoViewModel _info;
        private readonly CommonViewModel _common;
        private readonly List<BankViewModel> _banks;

        public MaestroViewModel(Models.Maestro instance)
            : base(instance)
        {
            _info = new InfoViewModel(instance.Info, this);
            _common = new CommonViewModel(instance, _info);
            _banks = instance.Banks.Select(bank => new BankViewModel(bank)).ToList();
        }

        public IGetSetValue Interface { get { return Instance.Interface; } }
        public InfoViewModel Info { get { return _info; } }
        public CommonViewModel Common { get { return _common; } }
        public IList<BankViewModel> Banks { get { return _banks; } }

        public ModelType ModelType
        {
            get { return (ModelType) Instance.ModelType; }
            set
            {
                Instance.ModelType = (ushort) value;
                InvokePropertyChanged("ModelType");
            }
        }

        public bool IsChecking
        {
            get { return Instance.CheckMode != 0; }
            set
            {
                Instance.CheckMode = (ushort) (value ? 1 : 0);
                InvokePropertyChanged("IsChecking");
            }
        }

        public void ChangeDir()
        {
            foreach (ServoViewModel servo in new[] {_common.Servos.Cyclic1Servo, _common.Servos.Cyclic2Servo, _common.Servos.Cyclic3Servo})
                servo.Reverse = !servo.Reverse;
        }

        /// <summary>
        /// Copies the bank the unit is flying onto the other banks.
        /// </summary>
        public void CopyBank()
        {
            var from = (byte) Instance.Info.Channels.CurrentBank;
            foreach (Models.Bank.Bank bank in Instance.Banks.Where(bank => bank.Number != from))
                Interface.CopyBank(from, bank.Number);

            ClearCache();
            ForceRefresh();
        }

        public void SaveToFile()
        {
            var dialog = new SaveFileDialog {Filter = Resource.FileFilter};
            if (dialog.ShowDialog() == true)
                SaveToFile(dialog.FileName);
        }

        /// <summary>
        /// Writes one line "Common.Tag=value" per common tag and "BankN.Tag=value" per bank tag.
        /// </summary>
        public void SaveToFile(string path)
        {
            var lines = new List<string>();
            foreach (CommonTag tag in System.Enum.GetValues(typeof(CommonTag)))
                lines.Add(string.Format("Common.{0}={1}", tag, Interface.GetCommonUnsignedValue(tag)));
            foreach (Models.Bank.Bank bank in Instance.Banks)
                foreach (BankTag tag in System.Enum.GetValues(typeof(BankTag)))
                    lines.Add(string.Format("Bank{0}.{1}={2}", bank.Number, tag, Interface.GetBankUnsignedValue(bank.Number, tag)));
            File.WriteAllLines(path, lines);
        }

        public void ClearCache()
        {
            Interface.ClearCache();
        }

        public override void Dispose()
        {
            _info.Dispose();
        }

        public override void ForceRefresh()
        {
            _info.ForceRefresh();
            _common.ForceRefresh();
            foreach (BankViewModel bank in _banks)
                bank.ForceRefresh();
            InvokePropertyChanged("ModelType");
            InvokePropertyChanged("IsChecking");
        }
    }
}
