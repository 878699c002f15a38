/*
 * Converts the bank's stabilisation zero angles between the model's Q15 values and degrees for the
 * view.
 */
using Maestro.Interface.Models.Bank;

namespace Maestro.Interface.ViewModels.Bank
{
    public class GovAndStabViewModel : ViewModelBase<GovAndStab>
    {
        public GovAndStabViewModel(GovAndStab instance)
            : base(instance)
        {
        }

        /// <summary>
        /// Roll zero of the stabilisation in degrees.
        /// </summary>
        public double StabZeroRoll
        {
            get { return Converters.ConvertToQ15Angle(Instance.StabZeroRoll); }
            set
            {
                // The degrees are converted back to Q15 before they are written to the model.
                Instance.StabZeroRoll = Converters.ConvertFromQ15Angle(value);
                InvokePropertyChanged("StabZeroRoll");
            }
        }

        /// <summary>
        /// Nick zero of the stabilisation in degrees.
        /// </summary>
        public double StabZeroNick
        {
            get { return Converters.ConvertToQ15Angle(Instance.StabZeroNick); }
            set
            {
                Instance.StabZeroNick = Converters.ConvertFromQ15Angle(value);
                InvokePropertyChanged("StabZeroNick");
            }
        }

        public override void Dispose()
        {
        }

        public override void ForceRefresh()
        {
            // Raises both names so bound views read again, through the converters, from the model.
            InvokePropertyChanged("StabZeroRoll");
            InvokePropertyChanged("StabZeroNick");
        }
    }
}
