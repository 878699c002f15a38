/*
 * WPF user control code-behind whose constructor only builds the layout declared in its paired
 * XAML markup.
 */
namespace Maestro.Interface.Views.Advanced.Common
{
    using System.Windows.Controls;
    using Maestro.Interface.ViewModels.Common;

    /// <summary>
    /// Interaction logic for CcpmView.xaml
    /// </summary>
    public partial class CcpmView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CcpmView"/> class.<br />
        /// </summary>
        public CcpmView()
        {
            // Without this call the markup is never loaded, so the control would show nothing.
            this.InitializeComponent();
        }
    }
}
