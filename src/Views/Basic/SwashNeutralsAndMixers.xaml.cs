/*
 * Code-behind for a panel of buttons that nudge the three cyclic servo neutrals and the CCPM pitch
 * and cyclic mixers. On Loaded, it finds the MaestroViewModel in the DataContext of a MaestroView,
 * which is this control's own DataContext, and caches it. Every button does nothing until that
 * lookup succeeds. Visibility changes set the view model's IsChecking, with the same lookup
 * repeated. Servo steps respect each servo's Reverse flag and a ±25 neutral-variation limit, while
 * mixer steps rely on CcpmViewModel's clamping.
 */
using System.Windows;
using System.Windows.Controls;
using Maestro.Interface.ViewModels;
using Maestro.Interface.ViewModels.Common;

namespace Maestro.Interface.Views.Basic
{
    /// <summary>
    /// Interaction logic for SwashNeutralsAndMixers.xaml
    /// </summary>
    public partial class SwashNeutralsAndMixers : UserControl
    {
        private const double ServoStep = ServoViewModel.Step;
        /// <summary>
        /// Expressed in the percent units CcpmViewModel exposes, e.g. NickMix 50 becomes 52.
        /// </summary>
        private const double MixerStep = 2;

        /// <summary>
        /// Stays null until OnLoaded finds the view model, which is why every handler checks it.
        /// </summary>
        private MaestroViewModel _maestro;

        public SwashNeutralsAndMixers()
        {
            InitializeComponent();
            IsVisibleChanged += VisibleChanged;
        }

        /// <summary>
        /// Does its own lookup instead of using _maestro, so it still works if visibility changes
        /// before Loaded; IsChecking becomes true when shown and false when hidden.
        /// </summary>
        private void VisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var value = (bool)e.NewValue;

            var parent = DataContext as MaestroView;

            if (parent == null)
                return;

            var viewModel = parent.DataContext as MaestroViewModel;

            if (viewModel != null)
                viewModel.IsChecking = value;
        }

        /// <summary>
        /// Reverse flips the sign, so for a reversed servo Plus lowers Neutral by ServoStep. The
        /// step is allowed while NeutralVariation is below 25, e.g. at 24 but not at 25.
        /// </summary>
        private void ServoPlus(ServoViewModel servo)
        {
            if (servo.NeutralVariation < 25)
                servo.Neutral += servo.Reverse ? -ServoStep : ServoStep;
        }

        /// <summary>
        /// Mirrors ServoPlus with a lower limit of -25.
        /// </summary>
        private void ServoMinus(ServoViewModel servo)
        {
            if (servo.NeutralVariation > -25)
                servo.Neutral -= servo.Reverse ? -ServoStep : ServoStep;
        }

        private void S1Plus(object sender, RoutedEventArgs e)
        {
            if (_maestro != null)
                ServoPlus(_maestro.Common.Servos.Cyclic1Servo);
        }

        private void S1Minus(object sender, RoutedEventArgs e)
        {
            if (_maestro != null)
                ServoMinus(_maestro.Common.Servos.Cyclic1Servo);
        }

        private void S2Plus(object sender, RoutedEventArgs e)
        {
            if (_maestro != null)
                ServoPlus(_maestro.Common.Servos.Cyclic2Servo);
        }

        private void S2Minus(object sender, RoutedEventArgs e)
        {
            if (_maestro != null)
                ServoMinus(_maestro.Common.Servos.Cyclic2Servo);
        }

        private void S3Plus(object sender, RoutedEventArgs e)
        {
            if (_maestro != null)
                ServoPlus(_maestro.Common.Servos.Cyclic3Servo);
        }

        private void S3Minus(object sender, RoutedEventArgs e)
        {
            if (_maestro != null)
                ServoMinus(_maestro.Common.Servos.Cyclic3Servo);
        }

        /// <summary>
        /// Both mixes move together, so their average, CyclicMix, rises by 2.
        /// </summary>
        private void MoreCyclic(object sender, RoutedEventArgs e)
        {
            if (_maestro != null)
            {
                _maestro.Common.Ccpm.NickMix += MixerStep;
                _maestro.Common.Ccpm.RollMix += MixerStep;
            }
        }

        private void LessCyclic(object sender, RoutedEventArgs e)
        {
            if (_maestro != null)
            {
                // Each value is floored at 20 by the CcpmViewModel setters, e.g. 21 minus 2 gives
                // 19, which is stored as 20.
                _maestro.Common.Ccpm.NickMix += -MixerStep;
                _maestro.Common.Ccpm.RollMix += -MixerStep;
            }
        }

        private void MorePitch(object sender, RoutedEventArgs e)
        {
            if (_maestro != null)
            {
                _maestro.Common.Ccpm.PitchMix += MixerStep;
            }
        }

        private void LessPitch(object sender, RoutedEventArgs e)
        {
            if (_maestro != null)
            {
                // Also floored at 20 by the PitchMix setter.
                _maestro.Common.Ccpm.PitchMix += -MixerStep;
            }
        }

        /// <summary>
        /// If either DataContext is not of the expected type, _maestro stays null and every button
        /// is inert.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var parent = DataContext as MaestroView;

            if (parent == null)
                return;

            var viewModel = parent.DataContext as MaestroViewModel;

            if (viewModel == null)
                return;

            _maestro = viewModel;
        }

        private void ChangeDir(object sender, RoutedEventArgs e)
        {
            if (_maestro != null)
                _maestro.ChangeDir();
        }
    }
}
