/*
 * Dialog that holds the tooth counts of a pinion and a crown gear and exposes their ratio for
 * binding. Changing either count raises notifications for that count and for GearRatio, and OK
 * reports success through DialogResult.
 */
using System.ComponentModel;
using System.Windows;

namespace Maestro.Interface
{
    /// <summary>
    /// Interaction logic for GearCalculator.xaml
    /// </summary>
    public partial class GearCalculator : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Membres

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        private int _pinionCount = 15;
        private int _crownCount = 120;

        public int PinionCount
        {
            get { return _pinionCount; }
            // Also raises GearRatio, because that property has no field of its own and must be
            // re-read.
            set
            {
                _pinionCount = value;
                OnPropertyChanged("PinionCount");
                OnPropertyChanged("GearRatio");
            }
        }

        public int CrownCount
        {
            get { return _crownCount; }
            set
            {
                _crownCount = value;
                OnPropertyChanged("CrownCount");
                OnPropertyChanged("GearRatio");
            }
        }

        /// <summary>
        /// Crown divided by pinion in floating point, so the defaults give 120 / 15 = 8.0. A pinion
        /// count of 0 gives infinity rather than an exception.
        /// </summary>
        public double GearRatio
        {
            get { return CrownCount / (double)PinionCount; }
        }

        public GearCalculator()
        {
            InitializeComponent();
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
