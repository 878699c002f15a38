/*
 * Lets the user pick one firmware from the tree the firmware service returns: categories with
 * their firmware names below them. SelectedFirmware is the chosen name, or null when a category
 * (or nothing) is selected.
 */
using System.Collections.Generic;
using System.Windows;
using Maestro.Interface.MaestroService;

namespace Maestro.Interface
{
    /// <summary>
    /// Interaction logic for FirmwareTreeSelect.xaml
    /// </summary>
    public partial class FirmwareTreeSelect : Window
    {
        public FirmwareTreeSelect(List<CategoryOfFirmware> categories)
        {
            InitializeComponent();

            Tree.ItemsSource = categories;
        }

        public string SelectedFirmware
        {
            get { return Tree.SelectedItem as string; }
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
