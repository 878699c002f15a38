/*
 * Code-behind for the ESC settings screen that holds no state; construction just loads the XAML
 * layout through InitializeComponent.
 */
namespace Maestro.Interface.Views.Advanced.Common
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaktionslogik für EscConfigView.xaml
    /// </summary>
    public partial class EscConfigView : UserControl
    {
        public EscConfigView()
        {
            this.InitializeComponent();
        }
    }
}
