/*
 * Shows the autostabiliser's target roll and nick angles in whole degrees. Its command copies
 * those angles into every bank's stabiliser zero, then asks the user to reset trims.
 */
using System;
using System.Windows;
using Maestro.Interface.Models.Info;

namespace Maestro.Interface.ViewModels.Info
{
    public class AutostabViewModel : ViewModelBase<Autostab>
    {
        private readonly MaestroViewModel _maestroViewModel;
        private readonly Command _setLevelCmd;

        public AutostabViewModel(Autostab instance, MaestroViewModel maestroViewModel)
            : base(instance)
        {
            _maestroViewModel = maestroViewModel;
            _setLevelCmd = new Command(SetLevelProc);
        }

        public double TargetRoll
        {
            // Scales the signed 16-bit model value so that short.MaxValue is 180, then rounds to a
            // whole number. For example, 16384 * 180 / 32767 = 90.003, which rounds to 90.
            get { return Math.Round((double) Instance.TargetRoll*180/short.MaxValue); }
        }

        public double TargetNick
        {
            get { return Math.Round((double)Instance.TargetNick * 180 / short.MaxValue); }
        }

        private void SetLevelProc()
        {
            // Every bank gets the same current targets, so the level is taken from the attitude at
            // the moment the command runs.
            foreach (Bank.BankViewModel bank in _maestroViewModel.Banks)
            {
                bank.GovAndStab.StabZeroNick = TargetNick;
                bank.GovAndStab.StabZeroRoll = TargetRoll;
            }

            MessageBox.Show("Now put your trims back to zero on each configuration !", "Warning !!!", MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }

        public Command SetLevelCmd
        {
            get { return _setLevelCmd; }
        }

        public override void Dispose()
        {
        }

        public override void ForceRefresh()
        {
            InvokePropertyChanged("TargetRoll");
            InvokePropertyChanged("TargetNick");
        }
    }
}
