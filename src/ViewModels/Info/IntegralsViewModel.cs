/*
 * A read-only view of the tail, roll and nick integrals, converted from Q15 values to percentages.
 * ForceRefresh raises all three names so views read them again.
 */
using Maestro.Interface.Models.Info;

namespace Maestro.Interface.ViewModels.Info
{
    public class IntegralsViewModel : ViewModelBase<Integrals>
    {
        public IntegralsViewModel(Integrals instance)
            : base(instance)
        {
        }

        public double TailIntegral
        {
            get { return Converters.ConvertToQ15Percent(Instance.TailIntegral); }
        }

        public double RollIntegral
        {
            get { return Converters.ConvertToQ15Percent(Instance.RollIntegral); }
        }

        public double NickIntegral
        {
            get { return Converters.ConvertToQ15Percent(Instance.NickIntegral); }
        }

        public override void Dispose()
        {
        }

        public override void ForceRefresh()
        {
            InvokePropertyChanged("TailIntegral");
            InvokePropertyChanged("RollIntegral");
            InvokePropertyChanged("NickIntegral");
        }
    }
}
