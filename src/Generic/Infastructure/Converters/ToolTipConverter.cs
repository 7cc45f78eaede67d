/*
 * Builds tooltip text from a multi-binding, with no way back: ConvertBack throws, so the binding
 * must be one-way.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LanviTia.Generic.Infastructure.Converters
{
    public class ToolTipConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType,
                              object parameter, System.Globalization.CultureInfo culture)
        {
            // For example, values "Name" and "Required" give "Name", a new line, then "Error:
            // Required". A null value adds nothing, and fewer than two values throw an index
            // error.
            return values[0]?.ToString() + System.Environment.NewLine +
                                         "Error: " + values[1]?.ToString();
        }

        public object[] ConvertBack(object value, Type[] targetTypes,
                                     object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
