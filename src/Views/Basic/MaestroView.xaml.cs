/*
 * Hosts the Basic wizard. It builds the steps, gives each step control this host as DataContext
 * (the steps read the MaestroViewModel from the host's own DataContext, set by MainWindow) and
 * shows one step at a time with its title and explanation, moved through with Previous and Next,
 * under a bar of the steps' icons in which the current step's icon is the active one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Maestro.Interface.Resources;

namespace Maestro.Interface.Views.Basic
{
    /// <summary>
    /// Interaction logic for MaestroView.xaml
    /// </summary>
    public partial class MaestroView : UserControl
    {
        private readonly List<Step> _steps = new List<Step>();
        private int _current;

        public MaestroView()
        {
            InitializeComponent();

            AddStep("size", new SizeSelection(), Resource.ModelSizeExplanations, Resource.Step1);
            AddStep("servo", new ServosSelection(), Resource.ServosExplanations, Resource.Step2);
            AddStep("swash", new SwashNeutralsAndMixers(), Resource.SwashplateExplanations, Resource.Step3);
            AddStep("governor", new Governor(), Resource.GovernorExplanations, Resource.Step4);
            AddStep("performance", new PerformanceSelection(), Resource.FlyingStyleExplanations, Resource.Step5);
            AddStep("explanation", new SecondExplanation(), Resource.GeneralInstructions, Resource.Step6);

            ShowStep(0);
        }

        private void AddStep(string iconName, UserControl control, string explanation, string title)
        {
            control.DataContext = this;
            _steps.Add(new Step(iconName, control, explanation, title));
        }

        private void ShowStep(int index)
        {
            _current = index;
            Step step = _steps[index];

            StepTitle.Text = step.Title;
            StepExplanation.Text = step.Explanation;
            StepContent.Content = step.Control;
            StepBar.ItemsSource = _steps.Select((other, i) => i == index ? other.ActiveImagePath : other.ImagePath).ToList();

            PreviousButton.IsEnabled = index > 0;
            NextButton.IsEnabled = index < _steps.Count - 1;
        }

        private void PreviousClick(object sender, RoutedEventArgs e)
        {
            if (_current > 0)
                ShowStep(_current - 1);
        }

        private void NextClick(object sender, RoutedEventArgs e)
        {
            if (_current < _steps.Count - 1)
                ShowStep(_current + 1);
        }
    }
}
