/*
 * Wraps one bank model for the views. It builds view models for cyclic regulation, input and
 * governor/stabilisation, hands the tail-regulation model through as it is, and passes
 * ForceRefresh down to all four.
 */
using Maestro.Interface.Models.Bank;
using Maestro.Interface.Resources;

namespace Maestro.Interface.ViewModels.Bank
{
    public class BankViewModel : ViewModelBase<Models.Bank.Bank>
    {
        private readonly CyclicRegulationViewModel _cyclic;
        private readonly InputViewModel _input;
        private readonly GovAndStabViewModel _govAndStab;

        public BankViewModel(Models.Bank.Bank instance)
            : base(instance)
        {
            _cyclic = new CyclicRegulationViewModel(instance.CyclicRegulation);
            _input = new InputViewModel(instance.Input);
            _govAndStab = new GovAndStabViewModel(instance.GovAndStab);
        }

        public CyclicRegulationViewModel Cyclic
        {
            get { return _cyclic; }
        }

        public InputViewModel Input
        {
            get { return _input; }
        }

        public GovAndStabViewModel GovAndStab
        {
            get { return _govAndStab; }
        }

        public TailRegulation Tail
        {
            // This is the model itself, not a view model, so ForceRefresh calls the model's own
            // refresh for it.
            get { return Instance.TailRegulation; }
        }

        /// <summary>
        /// Holds nothing to release.
        /// </summary>
        public override void Dispose()
        {
        }

        public override void ForceRefresh()
        {
            _cyclic.ForceRefresh();
            _input.ForceRefresh();
            _govAndStab.ForceRefresh();
            Instance.TailRegulation.ForceRefresh();
        }

        public override string ToString()
        {
            // Shown 1-based, so bank number 0 appears as bank 1 through Resource.BankFormat.
            return string.Format(Resource.BankFormat, Instance.Number + 1);
        }
    }
}
