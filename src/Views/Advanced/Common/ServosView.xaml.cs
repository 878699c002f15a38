/*
 * WPF user control code-behind that only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Maestro.Interface.Views.Advanced.Common
{
    /// <summary>
    /// Interaction logic for ServosView.xaml
    /// </summary>
    public partial class ServosView : UserControl
    {
        public ServosView()
        {
            // Builds the element tree declared in the XAML.
            InitializeComponent();
        }
    }
}
