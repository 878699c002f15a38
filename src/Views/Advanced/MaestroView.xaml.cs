/*
 * Handles this view's buttons for uploading firmware, refreshing and copying a bank, each acting
 * on a MaestroViewModel taken from DataContext. An upload runs in two stages. First, on the UI
 * thread, Upload locks the dock, pauses auto refresh and offers a save, then fetches the serial,
 * firmware list, chosen image and calibration from the customer service. Second, UploadMethod does
 * the upload on a worker thread, sends UI changes back through ParentDock's dispatcher and, on
 * success, writes back the saved calibration. Each cancel or finish path re-enables the dock and
 * turns auto refresh back on.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Maestro.Interface.MaestroService;
using Maestro.Interface.ViewModels;
using Maestro.Interface.Resources;

namespace Maestro.Interface.Views.Advanced
{
    /// <summary>
    /// Interaction logic for MaestroView.xaml
    /// </summary>
    public partial class MaestroView : UserControl
    {
        public MaestroView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Button handler; it does nothing when DataContext is not a MaestroViewModel, which also
        /// leaves the dock enabled.
        /// </summary>
        private void Upload(object sender, RoutedEventArgs e)
        {
            MaestroViewModel maestroViewModel = DataContext as MaestroViewModel;
            if (maestroViewModel == null) return;

            // Disable parentdock
            ParentDock.IsEnabled = false;

            // Disable auto refresh
            maestroViewModel.Info.AutoRefresh = false;

            // Blocks the UI thread for one second after auto refresh is stopped, before any device
            // or service call.
            Thread.Sleep(1000);

            using (MaestroCustomerClient customerClient = new MaestroCustomerClient())
            {
                // Saving is optional: choosing Cancel skips the save, but the upgrade still
                // continues.
                if (MessageBox.Show(Resource.SaveBeforeUpgrading, Resource.Warning, MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.OK) == MessageBoxResult.OK)
                    maestroViewModel.SaveToFile();

                // This serial keys all three service calls below: the firmware tree, the chosen
                // image and the calibration.
                ulong serial = maestroViewModel.Interface.GetSerialFromUserCode();
                List<CategoryOfFirmware> firmwareTree = customerClient.GetFirmwareTree(serial);
                // A missing or empty tree ends the upgrade: the device is sent back to user code,
                // and the dock and auto refresh are restored before returning.
                if (firmwareTree == null || firmwareTree.Count == 0)
                {
                    MessageBox.Show("No available firmwares.", "Up to date", MessageBoxButton.OK, MessageBoxImage.Information);
                    maestroViewModel.Interface.JumpToUserCode();
                    ParentDock.IsEnabled = true;
                    maestroViewModel.Info.AutoRefresh = true;
                    return;
                }

                FirmwareTreeSelect firmwareTreeSelect = new FirmwareTreeSelect(firmwareTree);
                // Closing or cancelling the dialog, or confirming without a selection, aborts the
                // same way as an empty tree.
                if (firmwareTreeSelect.ShowDialog() != true || string.IsNullOrEmpty(firmwareTreeSelect.SelectedFirmware))
                {
                    ParentDock.IsEnabled = true;
                    maestroViewModel.Interface.JumpToUserCode();
                    maestroViewModel.Info.AutoRefresh = true;
                    return;
                }

                // The image arrives as a list of byte blocks and is passed unchanged to
                // UploadFirmware.
                List<byte[]> firmware = customerClient.GetFirmware(serial, firmwareTreeSelect.SelectedFirmware);

                // Take possession on the calibration before updating firmware.
                CalibrationData calibration = customerClient.GetCalibration(serial);

                // The three values travel as one Tuple because a thread start takes a single
                // object. The client is disposed when this block ends, and the worker never uses
                // it.
                Thread thread = new Thread(UploadMethod);
                thread.Start(new Tuple<List<byte[]>, MaestroViewModel, CalibrationData>(firmware, maestroViewModel, calibration));
            }
        }

        private void UploadMethod(object obj)
        {
            // Anything other than the expected Tuple ends the worker at once and leaves the dock
            // disabled.
            if (!(obj is Tuple<List<byte[]>, MaestroViewModel, CalibrationData>)) return;
            CalibrationData calibration = ((Tuple<List<byte[]>, MaestroViewModel, CalibrationData>)obj).Item3;
            MaestroViewModel maestroViewModel = ((Tuple<List<byte[]>, MaestroViewModel, CalibrationData>)obj).Item2;
            List<byte[]> firmware = ((Tuple<List<byte[]>, MaestroViewModel, CalibrationData>)obj).Item1;
            
            maestroViewModel.Interface.UploadFirmware(firmware);

            // Waits two seconds before reading Version; a null, empty or whitespace version is
            // taken to mean the new firmware is not answering.
            Thread.Sleep(2000);
            if (string.IsNullOrWhiteSpace(maestroViewModel.Interface.Version))
            {
                // Shown rather than thrown: an exception here, off the UI thread, ends the program.
                MessageBox.Show("Cannot communicate with the new firmware !");
                // WPF controls belong to the UI thread, so the dock is re-enabled through its
                // Dispatcher; no calibration is restored on this path.
                ParentDock.Dispatcher.Invoke(new Action(() => ParentDock.IsEnabled = true));
                maestroViewModel.Info.AutoRefresh = true;
                return;
            }

            MessageBox.Show(Resource.FirmwareOk);

            // Invoke is synchronous, so the cache is cleared and a refresh forced before the
            // calibration writes below run.
            ParentDock.Dispatcher.Invoke(new Action(EnableAndRefresh));

            // Restore calibration
            maestroViewModel.Common.Calibration.XCal = calibration.CalibrationX;
            maestroViewModel.Common.Calibration.YCal = calibration.CalibrationY;
            maestroViewModel.Common.Calibration.ZCal = calibration.CalibrationZ;

            // Enable auto refresh
            maestroViewModel.Info.AutoRefresh = true;
        }

        /// <summary>
        /// Runs on the UI thread through the dispatcher; the dock is re-enabled even if DataContext
        /// is no longer a MaestroViewModel.
        /// </summary>
        private void EnableAndRefresh()
        {
            ParentDock.IsEnabled = true;
            MaestroViewModel maestroViewModel = DataContext as MaestroViewModel;
            if (maestroViewModel == null) return;

            maestroViewModel.ClearCache();
            maestroViewModel.ForceRefresh();
        }

        /// <summary>
        /// Manual refresh clears the view model's cache and then forces a refresh, the same pair
        /// EnableAndRefresh runs after an upload.
        /// </summary>
        private void Refresh(object sender, RoutedEventArgs e)
        {
            MaestroViewModel maestroViewModel = DataContext as MaestroViewModel;
            if (maestroViewModel == null) return;

            maestroViewModel.ClearCache();
            maestroViewModel.ForceRefresh();
        }

        /// <summary>
        /// Delegates to the view model's CopyBank and is ignored when DataContext is not a
        /// MaestroViewModel.
        /// </summary>
        private void CopyBank(object sender, RoutedEventArgs e)
        {
            var maestroViewModel = DataContext as MaestroViewModel;
            if (maestroViewModel == null) return;

            maestroViewModel.CopyBank();
        }
    }
}
