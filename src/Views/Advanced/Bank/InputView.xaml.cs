/*
 * Code-behind for the input screen with no logic of its own; the constructor just loads the XAML
 * layout.
 */
namespace Maestro.Interface.Views.Advanced.Bank
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaktionslogik für InputView.xaml
    /// </summary>
    public partial class InputView : UserControl
    {
        public InputView()
        {
            this.InitializeComponent();
        }
    }
}
