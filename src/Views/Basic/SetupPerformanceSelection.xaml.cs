/*
 * One setup box of the performance step; PerformanceSelection highlights the box of the bank the
 * unit is flying through its BorderContent background.
 */
using System.Windows.Controls;

namespace Maestro.Interface.Views.Basic
{
    /// <summary>
    /// Interaction logic for SetupPerformanceSelection.xaml
    /// </summary>
    public partial class SetupPerformanceSelection : UserControl
    {
        public SetupPerformanceSelection()
        {
            InitializeComponent();
        }
    }
}
