/*
 * Builds the progress window from its XAML markup, which declares no content, and adds no
 * behaviour of its own.
 */
using System.Windows;

namespace Maestro.Interface
{
    /// <summary>
    /// Interaction logic for FirmwareProgress.xaml
    /// </summary>
    public partial class FirmwareProgress : Window
    {
        public FirmwareProgress()
        {
            InitializeComponent();
        }
    }
}
