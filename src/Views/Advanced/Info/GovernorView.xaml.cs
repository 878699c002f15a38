/*
 * Code-behind for the governor info view; it only loads its XAML layout and adds no logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace Maestro.Interface.Views.Advanced.Info
{
    /// <summary>
    /// Interaction logic for GovernorView.xaml
    /// </summary>
    public partial class GovernorView : UserControl
    {
        public GovernorView()
        {
            InitializeComponent();
        }
    }
}
