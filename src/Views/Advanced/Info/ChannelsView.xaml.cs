/*
 * Code-behind for a WPF user control with no logic beyond loading its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Maestro.Interface.Views.Advanced.Info
{
    public partial class ChannelsView : UserControl
    {
        public ChannelsView()
        {
            InitializeComponent();
        }
    }
}
