/*
 * Offers five preset sets of cyclic roll and nick PID gains. When loaded, it looks for the preset
 * that every bank already matches and marks that preset's button as active. Each button handler
 * clears IsRatio on every bank and then writes its preset gains. Both the check and the write
 * reach the view model through the DataContext of the enclosing MaestroView, and both do nothing
 * if it is missing.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Maestro.Interface.ViewModels.Bank;

namespace Maestro.Interface.Views.Basic
{
    public partial class SizeSelection : UserControl
    {
        /// <summary>
        /// A gain counts as matching when it is within 1 of the preset value. For example, a roll P
        /// of 20.8 matches 20.
        /// </summary>
        private const double EPSILON = 1.0F;

        public SizeSelection()
        {
            InitializeComponent();
            Loaded += SizeSelectionLoaded;
        }

        private bool Verify(ViewModels.MaestroViewModel maestro, double rollP, double rollI, double rollD, double nickP, double nickI, double nickD)
        {
            // A preset matches only if all six gains agree in every bank. With no banks, All
            // returns true, so the 250 preset would be marked.
            return maestro.Banks.Select(bank => bank.Cyclic).All(cyclic => Math.Abs(cyclic.RollProportionalGain - rollP) <= EPSILON && Math.Abs(cyclic.RollIntegralGain - rollI) <= EPSILON && Math.Abs(cyclic.RollDerivativeGain - rollD) <= EPSILON && Math.Abs(cyclic.NickProportionalGain - nickP) <= EPSILON && Math.Abs(cyclic.NickIntegralGain - nickI) <= EPSILON && Math.Abs(cyclic.NickDerivativeGain - nickD) <= EPSILON);
        }

        private void SizeSelectionLoaded(object sender, RoutedEventArgs e)
        {
            // This control's DataContext is expected to be the MaestroView itself, and the view
            // model is that view's own DataContext. Either cast failing ends the method quietly.
            MaestroView view = DataContext as MaestroView;
            if (view == null)
                return;

            ViewModels.MaestroViewModel maestro = view.DataContext as ViewModels.MaestroViewModel;
            if (maestro == null)
                return;

            // 250
            if (Verify(maestro, 20, 40, 10, 18, 40, 35))
                ImgButton.SetLastActiveForItsGroup(S250);

            // 450
            else if (Verify(maestro, 22, 60, 10, 40, 60, 50))
                ImgButton.SetLastActiveForItsGroup(S450);

            // 500
            else if (Verify(maestro, 24, 60, 10, 45, 60, 50))
                ImgButton.SetLastActiveForItsGroup(S500);

            // 600
            else if (Verify(maestro, 28, 60, 10, 50, 60, 55))
                ImgButton.SetLastActiveForItsGroup(S600);

            // 700
            else if (Verify(maestro, 32, 60, 10, 55, 60, 60))
                ImgButton.SetLastActiveForItsGroup(S700);
        }

        private void Set(Action<CyclicRegulationViewModel> action)
        {
            MaestroView view = DataContext as MaestroView;
            if (view == null)
                return;

            ViewModels.MaestroViewModel maestro = view.DataContext as ViewModels.MaestroViewModel;
            if (maestro == null)
                return;

            // For each bank, IsRatio is set to false before the preset action writes that bank's
            // gains.
            foreach (BankViewModel bank in maestro.Banks)
            {
                bank.Cyclic.IsRatio = false;
                action(bank.Cyclic);
            }
        }

        /// <summary>
        /// These six values must equal the arguments of the 250 check in SizeSelectionLoaded, or
        /// this preset will not be recognised on the next load. The same holds for each handler
        /// below and its check.
        /// </summary>
        private void Size250(object sender, RoutedEventArgs e)
        {
            Set(cyclic =>
                        {
                            cyclic.RollProportionalGain = 20;
                            cyclic.RollIntegralGain = 40;
                            cyclic.RollDerivativeGain = 10;
                            cyclic.NickProportionalGain = 18;
                            cyclic.NickIntegralGain = 40;
                            cyclic.NickDerivativeGain = 35;
                        });
        }

        private void Size450(object sender, RoutedEventArgs e)
        {
            Set(cyclic =>
                        {
                            cyclic.RollProportionalGain = 22;
                            cyclic.RollIntegralGain = 60;
                            cyclic.RollDerivativeGain = 10;
                            cyclic.NickProportionalGain = 40;
                            cyclic.NickIntegralGain = 60;
                            cyclic.NickDerivativeGain = 50;
                        });
        }

        private void Size500(object sender, RoutedEventArgs e)
        {
            Set(cyclic =>
                        {
                            cyclic.RollProportionalGain = 24;
                            cyclic.RollIntegralGain = 60;
                            cyclic.RollDerivativeGain = 10;
                            cyclic.NickProportionalGain = 45;
                            cyclic.NickIntegralGain = 60;
                            cyclic.NickDerivativeGain = 50;
                        });
        }

        private void Size600(object sender, RoutedEventArgs e)
        {
            Set(cyclic =>
                        {
                            cyclic.RollProportionalGain = 28;
                            cyclic.RollIntegralGain = 60;
                            cyclic.RollDerivativeGain = 10;
                            cyclic.NickProportionalGain = 50;
                            cyclic.NickIntegralGain = 60;
                            cyclic.NickDerivativeGain = 55;
                        });
        }

        private void Size700(object sender, RoutedEventArgs e)
        {
            Set(cyclic =>
                        {
                            cyclic.RollProportionalGain = 32;
                            cyclic.RollIntegralGain = 60;
                            cyclic.RollDerivativeGain = 10;
                            cyclic.NickProportionalGain = 55;
                            cyclic.NickIntegralGain = 60;
                            cyclic.NickDerivativeGain = 60;
                        });
        }
    }
}
