/*
 * Presents a Channels model's raw short stick values as scaled doubles for the info view. Each
 * axis is divided by its positive or negative full scale and multiplied by Ratio, so full
 * deflection reads about ±1.176. Throttle is shifted into the range 0 to 1 and clamped there. Gain
 * is shown as a magnitude, and its sign becomes IsHeadingLock. The bank is shown 1-based. The
 * getters compute from the model on every read, so ForceRefresh must be called to make bindings
 * read them again.
 */
using System;
using System.Windows.Media;
using Maestro.Interface.Models.Info;

namespace Maestro.Interface.ViewModels.Info {
    public class ChannelsViewModel : ViewModelBase<Channels> {
        public const double Ratio = 1.176;
        private readonly InfoViewModel _parent;


        public InfoViewModel Parent {
            get {
                return _parent;
            }
        }

        public double Roll {
            get {
                return Convert(Instance.Roll);
            }
        }

        public double Nick {
            get {
                return Convert(Instance.Nick);
            }
        }

        public double Tail {
            get {
                return Convert(Instance.Tail);
            }
        }

        public double Pitch {
            get {
                return Convert(Instance.Pitch);
            }
        }

        public double Gain {
            get {
                // short.MinValue is raised by one because Math.Abs would overflow on it; -32768
                // becomes -32767 and shows as 1.176.
                var gain = Instance.Gain == short.MinValue
                               ? short.MinValue + 1
                               : Instance.Gain;
                return Convert(Math.Abs((short)gain));
            }
        }

        public double Throttle {
            get {
                // Example: -32768 converts to -1.176, then to -0.088, and is clamped to 0. 32767
                // gives 1.088, clamped to 1. Zero gives 0.5.
                var throttle = (Convert(Instance.Throttle) + 1) / 2;
                if (throttle < 0) throttle = 0;
                if (throttle > 1) throttle = 1;
                return throttle;
            }
        }

        public double Aux {
            get {
                return Convert(Instance.Aux);
            }
        }


        public bool IsHeadingLock {
            get {
                return Instance.Gain > 0;
            }
        }

        public Brush IsHeadingLockBackground {
            get { return new SolidColorBrush(IsHeadingLock ? Colors.LightGreen : Colors.Transparent); }
        }

        public ushort CurrentBank {
            get {
                // The model's bank index is 0-based, so 0 is shown as 1.
                return (ushort)(Instance.CurrentBank + 1);
            }
        }

        /// <summary>
        /// Example: 32767 gives 1.176, -32768 gives -1.176 and 16384 gives about 0.588; zero takes
        /// the negative branch and gives 0.
        /// </summary>
        private static double Convert(short value) {
            return Ratio * value / (value > 0 ? short.MaxValue : -short.MinValue);
        }

        #region Constructors

        public ChannelsViewModel(Channels instance, InfoViewModel parent)
            : base(instance) {
            _parent = parent;
        }

        public override void Dispose() {
        }
        #endregion


        /// <summary>
        /// Raises a change for every derived property, because none of them notices changes in the
        /// model on its own.
        /// </summary>
        public override void ForceRefresh() {
            InvokePropertyChanged("Roll");
            InvokePropertyChanged("Nick");
            InvokePropertyChanged("Tail");
            InvokePropertyChanged("Pitch");
            InvokePropertyChanged("Gain");
            InvokePropertyChanged("IsHeadingLock");
            InvokePropertyChanged("IsHeadingLockBackground");
            InvokePropertyChanged("CurrentBank");
            InvokePropertyChanged("Throttle");
            InvokePropertyChanged("Aux");
        }
    }
}
