/*
 * Builds the information tab's view model by wrapping each part of an Info model in a child view
 * model and starting a background polling thread from the constructor. After each Sleep interval
 * the thread asks the model to refresh its values, unless AutoRefresh is off. It then calls
 * ForceRefresh, which passes notifications to every child and to ServoVoltage. Dispose stops the
 * loop first and then disposes the channels, gyro, integrals and output view models.
 */
using System;
using System.Threading;

namespace Maestro.Interface.ViewModels.Info
{
    public class InfoViewModel : ViewModelBase<Models.Info.Info>
    {
        #region Constructor, destructor, initialization

        public InfoViewModel(Models.Info.Info instance, MaestroViewModel maestroViewModel)
            : base(instance)
        {
            _channels = new ChannelsViewModel(instance.Channels, this);
            _gyro = new GyroViewModel(instance.Gyro);
            _output = new OutputViewModel(instance.Output);

            _integrals = new IntegralsViewModel(instance.Integrals);
            _governor = new GovernorViewModel(instance.Governor);
            _autostab = new AutostabViewModel(instance.Autostab, maestroViewModel);
            
            // The thread starts inside the constructor, so polling begins at once, and all later
            // refreshes and notifications are raised from this background thread.
            _thread = new Thread(ThreadMethod) {Priority = ThreadPriority.Normal};
            _thread.Start();
        }

        #endregion

        #region Fields

        private const double r1 = 82;
        private const double r2 = 20;
        private const double range = 4096;
        private const double voltage = 3.3;
        /// <summary>
        /// Precomputed as (82+20)/20 * 3.3/4096 = 5.1 * 3.3 / 4096. The constants above are not
        /// used in the calculation, so editing them does not change the conversion.
        /// </summary>
        private const double ratio = 0.00410888671875; //(r1 + r2)/r2 * voltage/range;

        private bool _autoRefresh = true;
        
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly ChannelsViewModel _channels;
        
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly GovernorViewModel _governor;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly GyroViewModel _gyro;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly IntegralsViewModel _integrals;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly OutputViewModel _output;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly AutostabViewModel _autostab;

        private readonly Thread _thread;
        private bool _run = true;
        /// <summary>
        /// This is the polling interval in milliseconds. It is read again on each loop, so a new
        /// value takes effect after the current sleep ends.
        /// </summary>
        private int _sleep = 2000;

        #endregion

        #region Properties accessor

        public AutostabViewModel Autostab
        {
            get { return _autostab; }
        }

        public IntegralsViewModel Integrals
        {
            get { return _integrals; }
        }

        public OutputViewModel Output
        {
            get { return _output; }
        }

        public GovernorViewModel Governor
        {
            get { return _governor; }
        }

        public bool AutoRefresh
        {
            get { return _autoRefresh; }
            set
            {
                _autoRefresh = value;
                InvokePropertyChanged("AutoRefresh");
            }
        }

        public ChannelsViewModel Channels
        {
            get { return _channels; }
        }

        public GyroViewModel Gyro
        {
            get { return _gyro; }
        }

        public int Sleep
        {
            get { return _sleep; }
            set { _sleep = value; }
        }

        #endregion

        #region Private Members

        private void ThreadMethod()
        {
            // The flag is checked only after a full sleep and refresh, so the loop can take that
            // long to notice Dispose.
            while (_run)
            {
                try
                {
                    // Sleeping comes first, so the first refresh happens one interval after
                    // construction, and the thread keeps waking even while AutoRefresh is off.
                    Thread.Sleep(Sleep);

                    if (!AutoRefresh)
                    {
                        continue;
                    }

                    Instance.RefreshValues();
                    ForceRefresh();
                }
                catch (ThreadAbortException)
                {
                    // Reached when Dispose aborts the thread, and returning ends the thread
                    // method.
                    return;
                }
            }
        }

        public double ServoVoltage
        {
            get
            {
                // Turns the raw model reading into a voltage. For example, a raw value of 1000
                // gives about 4.11.
                return Instance.ServoVoltage*ratio;
            }
        }

        #endregion

        #region ViewModelBase (Dispose, ForceRefresh)

        public override void Dispose()
        {
            _run = false;

            // Allows 2 s for the loop to exit, then aborts the thread and allows another 2 s
            // before throwing. The children are disposed only after the thread has stopped, so the
            // loop cannot refresh them afterwards.
            if (!_thread.Join(2000))
            {
                _thread.Abort();
                
                if(!_thread.Join(2000))
                    throw new Exception("Cannot stop underlying thread !");
            }
            
            _channels.Dispose();
            _gyro.Dispose();
            _integrals.Dispose();
            _output.Dispose();
        }

        public override void ForceRefresh()
        {
            _channels.ForceRefresh();
            _gyro.ForceRefresh();
            _integrals.ForceRefresh();
            _output.ForceRefresh();
            _governor.ForceRefresh();
            _autostab.ForceRefresh();

            // ServoVoltage is computed from the model, so it must be announced here alongside the
            // children.
            InvokePropertyChanged("ServoVoltage");
        }

        public override string ToString()
        {
            // Returns the localized tab title as the display text.
            return Resources.Resource.InfoTab;
        }

        #endregion
    }
}
