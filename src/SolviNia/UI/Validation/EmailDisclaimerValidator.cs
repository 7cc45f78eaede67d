/*
 * Requires a non-empty email disclaimer during WPF binding validation. Null, empty and non-string
 * values all fail with the same message and no sound, and any other string passes.
 */
using LanviTia.Generic.Infastructure.Validation;
using System.Globalization;
using System.Windows.Controls;

namespace LanviTia.SolviNia.UI.Validation
{
    public class EmailDisclaimerValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value != null)
            {
                // A non-string bound value becomes null through as and is treated as empty.
                string emailDisclaimer = BindingHelper.GetBoundValue(value) as string;
                if (string.IsNullOrEmpty(emailDisclaimer))
                {
                    return new ValidationResult(false, "Email Disclaimer required.");
                }
                return new ValidationResult(true, null);
            }
            return new ValidationResult(false, "Email Disclaimer required.");
        }
    }
}
