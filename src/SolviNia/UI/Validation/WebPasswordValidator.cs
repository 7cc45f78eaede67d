/*
 * Requires a non-empty web service password during WPF binding validation. Null, empty or
 * non-string values fail silently. A password longer than 20 characters plays the system beep yet
 * is still accepted.
 */
using LanviTia.Generic.Infastructure.Validation;
using System.Globalization;
using System.Media;
using System.Windows.Controls;

namespace LanviTia.SolviNia.UI.Validation
{
    public class WebPasswordValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value != null)
            {
                // A non-string bound value becomes null through as and fails the empty check.
                string webPassword = BindingHelper.GetBoundValue(value) as string;

                if (string.IsNullOrEmpty(webPassword))
                {
                    return new ValidationResult(false, "Web Service Password required.");
                }
                // Example: 21 characters beeps and returns valid, while 20 returns valid with no
                // sound.
                if (webPassword.Length > 20)
                {
                    SystemSounds.Beep.Play();
                    return new ValidationResult(true, null);
                }
                return new ValidationResult(true, null);
            }
            return new ValidationResult(false, "Web Service Password required.");
        }
    }
}
