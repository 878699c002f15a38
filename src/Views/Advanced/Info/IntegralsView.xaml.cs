/*
 * Code-behind for the integrals screen that holds no state; its constructor only loads the
 * XAML-declared layout through InitializeComponent.
 */
namespace Maestro.Interface.Views.Advanced.Info
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaktionslogik für IntegralsView.xaml
    /// </summary>
    public partial class IntegralsView : UserControl
    {
        public IntegralsView()
        {
            this.InitializeComponent();
        }
    }
}
