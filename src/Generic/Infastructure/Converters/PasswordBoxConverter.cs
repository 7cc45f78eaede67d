/*
 * Converts between the stored encrypted form of a password and its plain text for a data binding.
 * Convert decrypts through PasswordHelper, and ConvertBack builds a PasswordHelper from the plain
 * text and returns its encrypted form. A null value gives an empty string one way and null the
 * other.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LanviTia.Generic.Infastructure.Converters
{
    public class PasswordBoxConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
        System.Globalization.CultureInfo culture)
        {
            string decryptedPassword = string.Empty;

            if (value != null)
            {
                LanviTia.Generic.Business.Model.PasswordHelper passwordHelper = new LanviTia.Generic.Business.Model.PasswordHelper();
                // The encrypted text must be set before DecryptWithByteArray is called, because
                // the decryption works on that property.
                passwordHelper.EncryptedPassword = value.ToString();
                decryptedPassword = passwordHelper.DecryptWithByteArray();
            }
            return decryptedPassword;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
        System.Globalization.CultureInfo culture)
        {
            if (value == null) return null;

            return new LanviTia.Generic.Business.Model.PasswordHelper(value.ToString()).EncryptedPassword;
        }
    }
}
