/*
 * Adds one to an integer for display bindings, for example to show a zero-based index counting
 * from one; converting back is not supported.
 */
using System.Windows.Data;
using System;
using System.Globalization;
using System.Windows;

namespace Maestro.Interface.Converters
{
  #region IncrementConverter

  [ValueConversion(typeof(int), typeof(int))]
  class IncrementConverter : IValueConverter
  {
    #region IValueConverter Members

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // The direct cast needs a boxed int, so 0 becomes 1 and 4 becomes 5.
      return (int)value + 1;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }

    #endregion // IValueConverter Members
  }

  #endregion // IncrementConverter
}
