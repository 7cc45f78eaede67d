using System;
using System.Windows.Data;

namespace LanviTia.Generic.Infastructure.Converters
{
    public class PercentConverter : IValueConverter
    {
        /// <summary>
        /// Shows a scale held as a fraction as a whole percentage: 1.5 shows as 150.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter,
        System.Globalization.CultureInfo culture)
        {
            return (int)Math.Round(System.Convert.ToDecimal(value) * 100);
        }

        /// <summary>
        /// Stores the percentage back as a fraction: 150 is stored as 1.5.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter,
        System.Globalization.CultureInfo culture)
        {
            return System.Convert.ToDecimal(value) / 100;
        }
    }
}
