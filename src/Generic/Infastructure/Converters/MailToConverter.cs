using System;
using System.Windows.Data;

namespace LanviTia.Generic.Infastructure.Converters
{
    public class MailToConverter : IValueConverter
    {
        /// <summary>
        /// Turns an e-mail address into a mailto: link. No address, or one that makes no valid
        /// link, gives null, and a hyperlink with no address does not navigate.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter,
        System.Globalization.CultureInfo culture)
        {
            Uri uri = null;
            if (value != null)
                Uri.TryCreate("mailto:" + value, UriKind.Absolute, out uri);
            return uri;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
        System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
