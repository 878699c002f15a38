/*
 * Code-behind for a second explanation page whose base type is declared by its paired markup;
 * constructing it only loads that layout.
 */
namespace Maestro.Interface.Views.Basic
{
    #region Using Directives

    using System.Windows.Controls;

    #endregion

    public partial class SecondExplanation
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SecondExplanation" /> class.
        /// </summary>
        public SecondExplanation()
        {
            // Creates the markup-defined elements before the page is displayed.
            this.InitializeComponent();
        }

        #endregion
    }
}
