/*
 * Groups the view models of the settings all banks share: receiver, servos, swashplate mixing,
 * calibration, governor and the motor controller.
 */
using Maestro.Interface.Models.Common;
using Maestro.Interface.ViewModels.Info;

namespace Maestro.Interface.ViewModels.Common
{
    /// <summary>
    /// Wraps the root model but exposes only the settings shared by all banks.
    /// </summary>
    public class CommonViewModel : ViewModelBase<Models.Maestro>
    {
        private readonly ReceiverViewModel _receiver;
        private readonly ServosViewModel _servos;
        private readonly CcpmViewModel _ccpm;
        private readonly CalibrationViewModel _calibration;
        private readonly GovernorViewModel _governor;

        /// <summary>
        /// The InfoViewModel is passed on to ReceiverViewModel, so MaestroViewModel must build it
        /// before this.
        /// </summary>
        public CommonViewModel(Models.Maestro instance, InfoViewModel info)
            : base(instance)
        {
            _receiver = new ReceiverViewModel(instance.Receiver, info);
            _servos = new ServosViewModel(instance.Servos);
            _ccpm = new CcpmViewModel(instance.Ccpm);
            _calibration = new CalibrationViewModel(instance.Calibration);
            _governor = new GovernorViewModel(instance.Governor);
        }

        public ReceiverViewModel Receiver { get { return _receiver; } }
        public ServosViewModel Servos { get { return _servos; } }
        public CcpmViewModel Ccpm { get { return _ccpm; } }
        public CalibrationViewModel Calibration { get { return _calibration; } }
        public GovernorViewModel Governor { get { return _governor; } }
        /// <summary>
        /// Exposed as a model with no view model, so ForceRefresh calls the model's own refresh,
        /// which announces every property with an empty name.
        /// </summary>
        public EscConfig EscConfig { get { return Instance.EscConfig; } }

        /// <summary>
        /// Holds nothing to release.
        /// </summary>
        public override void Dispose()
        {
        }

        public override void ForceRefresh()
        {
            _receiver.ForceRefresh();
            _servos.ForceRefresh();
            _ccpm.ForceRefresh();
            _calibration.ForceRefresh();
            _governor.ForceRefresh();
            Instance.EscConfig.ForceRefresh();
        }
    }
}
