/*
 * Validation rule for the password hint that unwraps the bound value with
 * BindingHelper.GetBoundValue. A null value, an empty string or a value that is not a string fails
 * with "Password Hint required.". Any non-empty string passes.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace LanviTia.Generic.Infastructure.Validation
{
    public class PasswordHintValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value != null)
            {
                string passwordHint = BindingHelper.GetBoundValue(value) as string;
                if (string.IsNullOrEmpty(passwordHint))
                {
                    return new ValidationResult(false, "Password Hint required.");
                }
                else 
                {
                    // A hint longer than 20 characters still passes; it only beeps.
                    if (passwordHint.Length > 20)
                    {
                        System.Media.SystemSounds.Beep.Play();
                        return new ValidationResult(true, null);
                    }
                    return new ValidationResult(true, null);
                }
            }
            else
            {
                return new ValidationResult(false, "Password Hint required.");
            }
        }
    }
}
