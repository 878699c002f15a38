/*
 * Sets how often receiver info is refreshed, depending on whether this view is shown.
 */
using System.Windows;
using Maestro.Interface.ViewModels.Common;

namespace Maestro.Interface.Views.Advanced.Common
{
    public partial class ReceiverView
    {
        public ReceiverView()
        {
            InitializeComponent();

            IsVisibleChanged += VisibilityChanged;
        }

        private void VisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var model = DataContext as ReceiverViewModel;
            if (model == null)
                return;

            // 100 while visible and 2000 while hidden.
            model.Info.Sleep = (bool)e.NewValue ? 100 : 2000;
        }
    }
}
