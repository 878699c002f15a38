/*
 * The start window. On load it looks for a unit over TcpChannel and takes the first one that
 * answers HiThere, or falls back to demo mode with GetSetValueMock; then it builds the root model
 * and its view model and gives that to the Basic wizard and the Advanced view. Its top bar shows
 * the OEM's logo and icon bar, and opens the OEM's website. Closing disposes the view model and
 * the unit manager.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using Maestro.Interface.Communication;
using Maestro.Interface.Resources;
using Maestro.Interface.ViewModels;

namespace Maestro.Interface
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private UnitManager _manager;
        private MaestroViewModel _viewModel;

        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The version of this assembly, as shown by the AboutBox.
        /// </summary>
        public static string GetCurrentVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            IGetSetValue iface = null;

            var channel = new TcpChannel();
            if (channel.IsAvailable)
            {
                channel.Connect();
                _manager = new UnitManager(channel);
                _manager.RefreshConnections();
                iface = _manager.Units.FirstOrDefault(unit => unit.HiThere());
            }

            bool demo = iface == null;
            if (demo)
                iface = new GetSetValueMock();
            else
                _manager.Disconnection += ManagerDisconnection;

            var model = new Models.Maestro(iface);
            _viewModel = new MaestroViewModel(model);

            BasicView.DataContext = _viewModel;
            AdvancedView.DataContext = _viewModel;

            Title = string.Format(Resource.TitleFormat, Customizer.ProductName, GetCurrentVersion());
            if (demo)
                Title += " - " + Resource.DemoMode;
        }

        private void ManagerDisconnection(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() => MessageBox.Show(Resource.UnitDisconnected)));
        }

        private void WebsiteClick(object sender, RoutedEventArgs e)
        {
            Process.Start(Customizer.Website);
        }

        private void AboutClick(object sender, RoutedEventArgs e)
        {
            new AboutBox().ShowDialog();
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            if (_viewModel != null)
                _viewModel.Dispose();

            if (_manager != null)
                _manager.Dispose();
        }
    }
}
