/*
 * Code-behind for the cyclic regulation bank view; it only loads its XAML layout and adds no
 * further logic.
 */
using System.Windows.Controls;

namespace Maestro.Interface.Views.Advanced.Bank
{
    /// <summary>
    /// Interaction logic for CyclicRegulationView.xaml
    /// </summary>
    public partial class CyclicRegulationView : UserControl
    {
        public CyclicRegulationView()
        {
            InitializeComponent();
        }
    }
}
