/*
 * Code-behind whose constructor only loads the view's XAML-defined layout.
 */
using System.Windows.Controls;

namespace Maestro.Interface.Views.Advanced.Info
{
    public partial class InfoView : UserControl
    {
        public InfoView()
        {
            InitializeComponent();
     }
    }
}
