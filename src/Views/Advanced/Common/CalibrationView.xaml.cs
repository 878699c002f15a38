/*
 * Code-behind for the calibration user control, whose constructor only builds its layout from the
 * paired markup.
 */
namespace Maestro.Interface.Views.Advanced.Common
{
    #region Using Directives

    using System.Windows.Controls;

    #endregion
    /// <summary>
    /// A view to complete machanical calibration.
    /// </summary>
    public partial class CalibrationView
		: UserControl
    {
        #region Constructors and Destructors

        public CalibrationView()
        {
            // Without this call the control has no content to show.
            this.InitializeComponent();
        }

        #endregion
    }
}
