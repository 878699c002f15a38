/*
 * Code-behind for the governor page. It reaches MaestroViewModel through two DataContexts, because
 * its own DataContext is a MaestroView whose DataContext is the model. It highlights one of three
 * speed buttons from live throttle and sets Info.Sleep on visibility changes. Its buttons step or
 * swap the governor's throttle limits and set the gear ratio from a calculator dialog. Handlers do
 * nothing when either DataContext is missing.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Maestro.Interface.ViewModels;

namespace Maestro.Interface.Views.Basic
{
    public partial class Governor
    {
        /// <summary>
        /// Amount that each plus or minus click adds to or subtracts from ThrottleMin or
        /// ThrottleMax; no clamping happens here.
        /// </summary>
        private const double Step = 10;
        private readonly Brush _selected = new SolidColorBrush(Colors.LightGreen);
        /// <summary>
        /// Holds Speed1's original background, taken on the first Loaded, and is used to clear
        /// highlights.
        /// </summary>
        private Brush _notselected;

        public Governor()
        {
            InitializeComponent();

            IsVisibleChanged += VisibleChanged;
            Loaded += GovernorLoaded;
        }

        private void GovernorLoaded(object sender, RoutedEventArgs e)
        {
            var view = DataContext as MaestroView;
            if (view == null)
                return;

            var model = view.DataContext as MaestroViewModel;
            if (model == null)
                return;

            // Loaded can fire more than once in WPF; removing the handler before adding it keeps
            // exactly one subscription, and removing one that is not attached does nothing.
            model.Info.Channels.PropertyChanged -= ChannelsPropertyChanged;
            model.Info.Channels.PropertyChanged += ChannelsPropertyChanged;
            // Captured only once, so a later load cannot record an already highlighted colour as
            // the normal one.
            if (_notselected == null) _notselected = Speed1.Background;
        }

        private void ChannelsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Throttle changes matter. Background can only be set on the UI thread, so the
            // update is run through Dispatcher.Invoke.
            if (e.PropertyName == "Throttle")
                Dispatcher.Invoke(new Action(() =>
                {
                    var view = DataContext as MaestroView;
                    if (view == null)
                        return;

                    var model = view.DataContext as MaestroViewModel;
                    if (model == null)
                        return;

                    double throttle = model.Info.Channels.Throttle;

                    // Bands: below 0.25 highlights nothing, then Speed1 up to 0.5, Speed2 up to
                    // 0.75, and Speed3 from 0.75. For example, 0.6 highlights only Speed2.
                    if (throttle < 0.25)
                    {
                        Speed1.Background = _notselected;
                        Speed2.Background = _notselected;
                        Speed3.Background = _notselected;
                    }
                    else if (throttle < 0.50)
                    {
                        Speed1.Background = _selected;
                        Speed2.Background = _notselected;
                        Speed3.Background = _notselected;
                    }
                    else if (throttle < 0.75)
                    {
                        Speed1.Background = _notselected;
                        Speed2.Background = _selected;
                        Speed3.Background = _notselected;
                    }
                    else
                    {
                        Speed1.Background = _notselected;
                        Speed2.Background = _notselected;
                        Speed3.Background = _selected;
                    }
                }));
        }

        private void VisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var visible = (bool) e.NewValue;

            var view = DataContext as MaestroView;
            if (view == null)
                return;

            var model = view.DataContext as MaestroViewModel;

            if (model != null)
                model.Info.Sleep = visible ? 500 : 2000;
        }

        private void PlusLow(object sender, RoutedEventArgs e)
        {
            var view = DataContext as MaestroView;
            if (view == null)
                return;

            var model = view.DataContext as MaestroViewModel;

            if (model != null)
                model.Common.Governor.ThrottleMin += Step;
        }

        private void MinusLow(object sender, RoutedEventArgs e)
        {
            var view = DataContext as MaestroView;
            if (view == null)
                return;

            var model = view.DataContext as MaestroViewModel;

            if (model != null)
                model.Common.Governor.ThrottleMin -= Step;
        }

        private void PlusHigh(object sender, RoutedEventArgs e)
        {
            var view = DataContext as MaestroView;
            if (view == null)
                return;

            var model = view.DataContext as MaestroViewModel;

            if (model != null)
                model.Common.Governor.ThrottleMax += Step;
        }

        private void MinusHigh(object sender, RoutedEventArgs e)
        {
            var view = DataContext as MaestroView;
            if (view == null)
                return;

            var model = view.DataContext as MaestroViewModel;

            if (model != null)
                model.Common.Governor.ThrottleMax -= Step;
        }

        private void Reverse(object sender, RoutedEventArgs e)
        {
            var view = DataContext as MaestroView;
            if (view == null)
                return;

            var model = view.DataContext as MaestroViewModel;

            // The swap runs only on an explicit Yes; No is the default button.
            if (model != null)
                if (MessageBox.Show("This will reverse throttle channel, if your motor is armed it can be very dangerous, are you absolutely sure you want to do this?", "WARNING !", MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    // temp holds the old maximum because ThrottleMax is overwritten before
                    // ThrottleMin is set.
                    double temp = model.Common.Governor.ThrottleMax;
                    model.Common.Governor.ThrottleMax = model.Common.Governor.ThrottleMin;
                    model.Common.Governor.ThrottleMin = temp;
                }
        }

        private void CalculatorClick(object sender, RoutedEventArgs e)
        {
            var calculator = new GearCalculator();
            // A cancelled dialog or a zero tooth count leaves Ratio unchanged.
            if (calculator.ShowDialog() != true || calculator.CrownCount == 0 || calculator.PinionCount == 0)
                return;

            var view = DataContext as MaestroView;
            if (view == null)
                return;

            var model = view.DataContext as MaestroViewModel;

            if (model != null)
                model.Common.Governor.Ratio = calculator.GearRatio;
        }
    }
}
