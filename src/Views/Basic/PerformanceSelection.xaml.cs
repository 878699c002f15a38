/*
 * Highlights one of three setup panels to match the current bank. When the control loads, it finds
 * the MaestroViewModel behind the MaestroView held in DataContext and subscribes to its Channels
 * PropertyChanged event. It then paints the panels. Any later change to a Channels property
 * repaints them through the dispatcher.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Maestro.Interface.ViewModels;

namespace Maestro.Interface.Views.Basic
{
  /// <summary>
  ///   Interaction logic for PerformanceSelection.xaml
  /// </summary>
  public partial class PerformanceSelection : UserControl
  {
    private readonly Brush _defaultBackground = new SolidColorBrush(Colors.Transparent);
    private readonly Brush _highightedBackground = new SolidColorBrush(Colors.DarkGreen);

    public PerformanceSelection()
    {
      InitializeComponent();
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      var view = DataContext as MaestroView;
      if (view == null)
        return;

      var model = view.DataContext as MaestroViewModel;
      if (model == null)
        return;

      // Removing the handler before adding it stops repeated Loaded events from attaching it more
      // than once.
      model.Info.Channels.PropertyChanged -= ChannelsPropertyChanged;
      model.Info.Channels.PropertyChanged += ChannelsPropertyChanged;
      SetBackGround();
    }

    private void SetBackGround()
    {
      var view = DataContext as MaestroView;
      if (view == null)
        return;

      var model = view.DataContext as MaestroViewModel;
      if (model == null)
        return;

      // Banks 1, 4, 7… highlight Setup1, banks 2, 5… highlight Setup2, and banks 3, 6… highlight
      // Setup3. Bank 0 gives -1, which falls to the default case and leaves all three panels
      // unhighlighted.
      switch ((model.Info.Channels.CurrentBank - 1)%3)
      {
        case 0:
          Setup1.BorderContent.Background = _highightedBackground;
          Setup2.BorderContent.Background = _defaultBackground;
          Setup3.BorderContent.Background = _defaultBackground;
          break;
        case 1:
          Setup1.BorderContent.Background = _defaultBackground;
          Setup2.BorderContent.Background = _highightedBackground;
          Setup3.BorderContent.Background = _defaultBackground;
          break;
        case 2:
          Setup1.BorderContent.Background = _defaultBackground;
          Setup2.BorderContent.Background = _defaultBackground;
          Setup3.BorderContent.Background = _highightedBackground;
          break;
        default:
          Setup1.BorderContent.Background = _defaultBackground;
          Setup2.BorderContent.Background = _defaultBackground;
          Setup3.BorderContent.Background = _defaultBackground;
          break;
      }
    }

    private void ChannelsPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Runs SetBackGround synchronously on the control's dispatcher thread, where WPF elements
      // may be changed, whichever thread raised the event. Every Channels property change
      // repaints, not only a change to CurrentBank.
      Dispatcher.Invoke((System.Action) SetBackGround);
    }
  }
}
