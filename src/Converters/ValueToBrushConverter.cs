/*
 * Picks a brush for a bound double: values whose magnitude lies strictly between 0.95 and 1.05 get
 * the green-tinted brush, and all others get the grey one. ConvertBack throws, so the converter
 * only works in one-way bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Maestro.Interface.Converters
{
    [ValueConversion(typeof(double), typeof(Brush))]
    public class ValueToBrushConverter : IValueConverter
    {
        /// <summary>
        /// Both brushes are built once per converter instance and returned as shared objects for
        /// every conversion.
        /// </summary>
        private readonly Brush _outsideBrush = new SolidColorBrush(Color.FromRgb(192, 192, 192));
        private readonly Brush _insideBrush = new SolidColorBrush(Color.FromRgb(128, 192, 128));

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast requires a boxed double, so an int or a null input throws instead
            // of converting.
            var doubleValue = (double)value;
            // Both bounds are exclusive: -1.0 gives magnitude 1.0 and the inside brush, while
            // exactly 0.95 or 1.05 gives the outside brush.
            return (Math.Abs(doubleValue) > 0.95 && Math.Abs(doubleValue) < 1.05) ? _insideBrush : _outsideBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
