/*
 * Colours a motor value for display: a magnitude below 0.01 or above 0.98 gets the green brush and
 * any other value gets grey. For example, 0.5 is grey and -0.99 is green.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Maestro.Interface.Converters {
    [ValueConversion(typeof(double), typeof(Brush))]
    public class MotorValueToBrushConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // Expects a boxed double; any other type throws on this cast.
            var doubleValue = (double)value;
            if (Math.Abs(doubleValue) < 0.01 || Math.Abs(doubleValue) > 0.98)
                return _insideBrush;
            return _outsideBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }

        private readonly Brush _outsideBrush = new SolidColorBrush(Color.FromRgb(192, 192, 192));
        private readonly Brush _insideBrush = new SolidColorBrush(Color.FromRgb(128, 192, 128));
    }
}
