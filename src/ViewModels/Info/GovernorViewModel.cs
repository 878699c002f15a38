/*
 * Exposes a Governor model to the interface, turning its two numeric flags into booleans (any
 * nonzero value counts as true) and its raw speed into a scaled double. ForceRefresh raises change
 * notifications for all three properties so that bindings read them again.
 */
namespace Maestro.Interface.ViewModels.Info
{
    public class GovernorViewModel : ViewModelBase<Models.Info.Governor>
    {
        #region Constructor, destructor

        public GovernorViewModel(Models.Info.Governor instance)
            : base(instance)
        {
        }

        #endregion

        #region Properties accessor

        public bool IsDetected
        {
            get { return Instance.IsDetected != 0; }
        }

        public bool IsEngaged
        {
            get { return Instance.IsEngaged != 0; }
        }

        public double CurrentSpeed
        {
            // Divides by ten in floating point, so a raw 1234 gives 123.4 and not an integer.
            get { return Instance.Currentspeed/10.0; }
        }

        #endregion

        #region ViewModelBase (Dispose, ForceRefresh)

        public override void Dispose()
        {
        }

        public override void ForceRefresh()
        {
            InvokePropertyChanged("IsDetected");
            InvokePropertyChanged("IsEngaged");
            InvokePropertyChanged("CurrentSpeed");
        }

        #endregion
    }
}
