/*
 * Rejects a missing or empty company name during WPF binding validation and plays the system beep
 * on each failure; any non-empty string passes.
 */
using LanviTia.Generic.Infastructure.Validation;
using System.Globalization;
using System.Media;
using System.Windows.Controls;

namespace LanviTia.SolviNia.UI.Validation
{
    public class CompanyNameValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value != null)
            {
                // The as cast turns a non-string bound value into null, so it fails as empty.
                string companyName = BindingHelper.GetBoundValue(value) as string;

                if (string.IsNullOrEmpty(companyName))
                {
                    SystemSounds.Beep.Play();
                    return new ValidationResult(false, "Company Name required.");
                }

                return new ValidationResult(true, null);
            }
            // Null input beeps and fails with the same message as an empty name.
            SystemSounds.Beep.Play();
            return new ValidationResult(false, "Company Name required.");

        }
    }
}
