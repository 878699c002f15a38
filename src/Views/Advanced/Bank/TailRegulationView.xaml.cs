/*
 * Code-behind for the tail-regulation screen; its constructor only calls InitializeComponent,
 * which builds the layout declared in the matching XAML.
 */
namespace Maestro.Interface.Views.Advanced.Bank
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaktionslogik für TailRegulationView.xaml
    /// </summary>
    public partial class TailRegulationView : UserControl
    {
        public TailRegulationView()
        {
            this.InitializeComponent();
        }
    }
}
