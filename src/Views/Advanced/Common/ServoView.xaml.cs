/*
 * Code-behind for a WPF user control that only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Maestro.Interface.Views.Advanced.Common
{
    public partial class ServoView : UserControl
    {
        public ServoView()
        {
            InitializeComponent();
        }
    }
}
