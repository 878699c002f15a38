/*
 * Servo selection panel that reaches the MaestroViewModel through two hops: its DataContext is a
 * MaestroView, whose own DataContext is the view model. On load it highlights the button in the
 * cyclic group and in the tail group that matches the current servo frequencies. Each button click
 * applies the matching preset to the view model's servo settings.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Maestro.Interface.Views.Basic
{
	/// <summary>
	/// Interaction logic for ServosSelection.xaml
	/// </summary>
	public partial class ServosSelection : UserControl
	{
		/// <summary>
		/// Tolerance for comparing frequency doubles, which may not hold exact values.
		/// </summary>
		private const double EPSILON = 0.1;

		public ServosSelection()
		{
			InitializeComponent();
			Loaded += ServosSelection_Loaded;
		}

		/// <summary>
		/// Returns quietly if either hop of the DataContext chain is missing. A frequency within
		/// 0.1 of a known value selects its button, so 119.95 selects Cyc_Dig; any other value
		/// leaves that group's selection as it was.
		/// </summary>
		private void ServosSelection_Loaded(object sender, RoutedEventArgs e)
		{
			var view = DataContext as MaestroView;
			if (view == null)
				return;

			var viewModel = view.DataContext as ViewModels.MaestroViewModel;
			if (viewModel == null)
				return;

			//Cyclic Servos
			double cycfreq = viewModel.Common.Servos.CyclicServosFrequency;
			if (Math.Abs(cycfreq - 50.0) < EPSILON)
				ImgButton.SetLastActiveForItsGroup(Cyc_Ana);
			else if (Math.Abs(cycfreq - 120.0) < EPSILON)
				ImgButton.SetLastActiveForItsGroup(Cyc_Dig);
			else if (Math.Abs(cycfreq - 200.0) < EPSILON)
				ImgButton.SetLastActiveForItsGroup(Cyc_HEDig);

			//Tail Servo
			double tailfreq = viewModel.Common.Servos.TailServoFrequency;
			if (Math.Abs(tailfreq - 200.0) < EPSILON)
				ImgButton.SetLastActiveForItsGroup(Tail_Dig);
			else if (Math.Abs(tailfreq - 333.0) < EPSILON)
				ImgButton.SetLastActiveForItsGroup(Tail_Spe);
			else if (Math.Abs(tailfreq - 560.0) < EPSILON)
				ImgButton.SetLastActiveForItsGroup(Tail_HESpe);
		}

		/// <summary>
		/// Shared by all six click handlers. It does nothing when the view model cannot be reached,
		/// so a click before binding is ignored.
		/// </summary>
		private void DoAction(Action<ViewModels.MaestroViewModel> action)
		{
			var view = DataContext as MaestroView;
			if (view == null)
				return;

			var viewModel = view.DataContext as ViewModels.MaestroViewModel;
			if (viewModel == null)
				return;

			action(viewModel);
		}

		private void CyclicAnalog(object sender, RoutedEventArgs e)
		{
          DoAction(maestro => Presets.CyclicAnalog(maestro.Common.Servos));
        }

		private void CyclicDigital(object sender, RoutedEventArgs e)
		{
          DoAction(maestro => Presets.CyclicDigital(maestro.Common.Servos));
        }

		private void CyclicHighEndDigital(object sender, RoutedEventArgs e)
		{
          DoAction(maestro => Presets.CyclicHighEndDigital(maestro.Common.Servos));
        }

		private void TailDigital(object sender, RoutedEventArgs e)
		{
          DoAction(maestro => Presets.TailDigital(maestro.Common.Servos));
        }

		private void TailSpecific(object sender, RoutedEventArgs e)
		{
          DoAction(maestro => Presets.TailSpecific(maestro.Common.Servos));
        }

		private void TailHighEndSpecific(object sender, RoutedEventArgs e)
		{
          DoAction(maestro => Presets.TailHighEndSpecific(maestro.Common.Servos));
        }
	}
}
