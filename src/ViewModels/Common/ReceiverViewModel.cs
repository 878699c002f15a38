/*
 * Presents a Receiver model to the view. Each raw ushort input assignment is exposed as a Channel
 * value, and the receiver type as an RxType value. Setters write the numeric value back into the
 * model and raise change notification for that property. Fixed tables give display names for
 * channels and receiver types, and a connection-diagram image path is derived from the current
 * receiver type. ForceRefresh re-raises every bound property.
 */
using System.Collections.Generic;
using System.Resources;
using Maestro.Interface.Resources;
using Maestro.Interface.ViewModels.Info;
using Maestro.Interface.Models.Common;

namespace Maestro.Interface.ViewModels.Common
{
    public class ReceiverViewModel : ViewModelBase<Receiver>
    {
        private readonly InfoViewModel _infoViewModel;
        /// <summary>
        /// Display names for the sixteen numbered channels plus NoChannel. The Resource strings are
        /// read once when each instance is built.
        /// </summary>
        private readonly IDictionary<Channel, string> _channels = new Dictionary<Channel, string>
            {
                {Channel.Channel0, Resource.Channel0},
                {Channel.Channel1, Resource.Channel1},
                {Channel.Channel2, Resource.Channel2},
                {Channel.Channel3, Resource.Channel3},
                {Channel.Channel4, Resource.Channel4},
                {Channel.Channel5, Resource.Channel5},
                {Channel.Channel6, Resource.Channel6},
                {Channel.Channel7, Resource.Channel7},
                {Channel.Channel8, Resource.Channel8},
                {Channel.Channel9, Resource.Channel9},
                {Channel.Channel10, Resource.Channel10},
                {Channel.Channel11, Resource.Channel11},
                {Channel.Channel12, Resource.Channel12},
                {Channel.Channel13, Resource.Channel13},
                {Channel.Channel14, Resource.Channel14},
                {Channel.Channel15, Resource.Channel15},
                {Channel.NoChannel, Resource.NoChannel}
            };

        /// <summary>
        /// Display names for the five receiver types the view can offer.
        /// </summary>
        private readonly IDictionary<RxType, string> _rxTypeNames = new Dictionary<RxType, string>
            {
                {RxType.NoRx, Resource.NoRx},
                {RxType.SeparateRx, Resource.SeparateChannelRx},
                {RxType.FutabaSbus, Resource.FutabaSBUS},
                {RxType.Dsm2Sats, Resource.SpektrumDsm2Sat},
                {RxType.DsmxSats, Resource.SpektrumDsmXSat}
            };

        public ReceiverViewModel(Receiver instance, InfoViewModel infoViewModel) : base(instance)
        {
            _infoViewModel = infoViewModel;
        }

        public InfoViewModel Info
        {
            get { return _infoViewModel; }
        }

        public IDictionary<Channel, string> Channels
        {
            get { return _channels; }
        }

        public IDictionary<RxType, string> RxTypeNames
        {
            get { return _rxTypeNames; }
        }

        public Channel ThrottleChannel
        {
            // The cast does not check the value. A stored number with no matching member still
            // comes back as a Channel, and that Channel has no entry in Channels.
            get { return (Channel)Instance.ThrottleChannel; }
            set
            {
                // The model keeps only the enum's numeric value.
                Instance.ThrottleChannel = (ushort) value;
                InvokePropertyChanged("ThrottleChannel");
            }
        }

        public Channel RollChannel
        {
            get { return (Channel)Instance.RollChannel; }
            set
            {
                Instance.RollChannel = (ushort) value;
                InvokePropertyChanged("RollChannel");
            }
        }

        public Channel NickChannel
        {
            get { return (Channel)Instance.NickChannel; }
            set
            {
                Instance.NickChannel = (ushort) value;
                InvokePropertyChanged("NickChannel");
            }
        }

        public Channel TailChannel
        {
            get { return (Channel)Instance.TailChannel; }
            set
            {
                Instance.TailChannel = (ushort) value;
                InvokePropertyChanged("TailChannel");
            }
        }

        public Channel GainChannel
        {
            get { return (Channel)Instance.GainChannel; }
            set
            {
                Instance.GainChannel = (ushort) value;
                InvokePropertyChanged("GainChannel");
            }
        }

        public Channel PitchChannel
        {
            get { return (Channel)Instance.PitchChannel; }
            set
            {
                Instance.PitchChannel = (ushort) value;
                InvokePropertyChanged("PitchChannel");
            }
        }

        public Channel BankChannel
        {
            get { return (Channel)Instance.BankChannel; }
            set
            {
                Instance.BankChannel = (ushort) value;
                InvokePropertyChanged("BankChannel");
            }
        }

        public Channel AuxChannel
        {
            get { return (Channel)Instance.AuxChannel; }
            set
            {
                Instance.AuxChannel = (ushort) value;
                InvokePropertyChanged("AuxChannel");
            }
        }

        public RxType RxType
        {
            get { return (RxType) Instance.RxType; }
            set
            {
                Instance.RxType = (ushort) value;
                InvokePropertyChanged("RxType");
                // DiagramFilename is computed from RxType, so its change is raised here too.
                // Without it the shown diagram would stay on the old receiver type.
                InvokePropertyChanged("DiagramFilename");
            }
        }

        public string DiagramFilename
        {
            get { 
                // Both DSM satellite types share the spektrum image, and SBUS has its own. NoRx,
                // SeparateRx and any unknown value fall through to std. For example, Dsm2Sats
                // gives ".../connection/spektrum_" + Customizer.ProductName + ".png", a component
                // path into this assembly's resources.
                switch(RxType)
                {
                    case RxType.Dsm2Sats:
                    case RxType.DsmxSats:
                        return string.Format("/Maestro.Interface;component/Image/icon/connection/spektrum_{0}.png", Customizer.ProductName);

                    case RxType.FutabaSbus:
                        return string.Format("/Maestro.Interface;component/Image/icon/connection/sbus_{0}.png", Customizer.ProductName);

                    default:
                        return string.Format("/Maestro.Interface;component/Image/icon/connection/std_{0}.png", Customizer.ProductName);
                }
            }
        }

        public override void Dispose()
        {
        }

        /// <summary>
        /// Lets the view re-read every bound value after the model changes by some route other than
        /// these setters. DiagramFilename is included because it follows RxType.
        /// </summary>
        public override void ForceRefresh()
        {
            InvokePropertyChanged("ThrottleChannel");
            InvokePropertyChanged("RollChannel");
            InvokePropertyChanged("NickChannel");
            InvokePropertyChanged("TailChannel");
            InvokePropertyChanged("GainChannel");
            InvokePropertyChanged("PitchChannel");
            InvokePropertyChanged("BankChannel");
            InvokePropertyChanged("AuxChannel");
            InvokePropertyChanged("RxType");
            InvokePropertyChanged("DiagramFilename");
        }
    }
}
