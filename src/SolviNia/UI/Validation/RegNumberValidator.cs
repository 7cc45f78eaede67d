/*
 * Rejects a missing or empty registration number during WPF binding validation and beeps on every
 * failure; any non-empty string passes, whatever its length.
 */
using LanviTia.Generic.Infastructure.Validation;
using System.Globalization;
using System.Media;
using System.Windows.Controls;

namespace LanviTia.SolviNia.UI.Validation
{
    public class RegNumberValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value != null)
            {
                // A non-string bound value becomes null through as and fails like an empty string.
                string regNumber = BindingHelper.GetBoundValue(value) as string;

                if (string.IsNullOrEmpty(regNumber))
                {
                    SystemSounds.Beep.Play();
                    return new ValidationResult(false, "Registration number required.");
                }

                return new ValidationResult(true, null);
            }
            // Null input beeps and fails with the same message as empty input.
            SystemSounds.Beep.Play();
            return new ValidationResult(false, "Registration number required.");
        }
    }
}
