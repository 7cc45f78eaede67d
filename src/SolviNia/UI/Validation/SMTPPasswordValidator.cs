/*
 * Requires a non-empty SMTP password during WPF binding validation. Null, empty or non-string
 * values fail silently. A password longer than 20 characters plays the system beep but is still
 * accepted as valid.
 */
using LanviTia.Generic.Infastructure.Validation;
using System.Globalization;
using System.Media;
using System.Windows.Controls;

namespace LanviTia.SolviNia.UI.Validation
{
    public class SMTPPasswordValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value != null)
            {
                // The as cast makes a non-string value null, so it fails the empty check.
                string smtpPassword = BindingHelper.GetBoundValue(value) as string;

                if (string.IsNullOrEmpty(smtpPassword))
                {
                    return new ValidationResult(false, "SMTP Password required.");
                }
                // Example: 21 characters beeps and then returns valid, while 20 returns valid
                // without sound.
                if (smtpPassword.Length > 20)
                {
                    SystemSounds.Beep.Play();
                    return new ValidationResult(true, null);
                }
                return new ValidationResult(true, null);
            }
            return new ValidationResult(false, "SMTP Password required.");
        }
    }
}
