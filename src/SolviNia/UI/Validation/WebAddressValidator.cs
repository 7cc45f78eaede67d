/*
 * Requires a non-empty web address during WPF binding validation. Null, empty and non-string
 * values fail with one message, and any other string passes with no format check.
 */
using LanviTia.Generic.Infastructure.Validation;
using System.Globalization;
using System.Windows.Controls;

namespace LanviTia.SolviNia.UI.Validation
{
    public class WebAddressValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value != null)
            {
                // The as cast gives null for a non-string value, which then counts as empty.
                string webAddress = BindingHelper.GetBoundValue(value) as string;

                if (string.IsNullOrEmpty(webAddress))
                {
                    return new ValidationResult(false, "Web Address required.");
                }

                return new ValidationResult(true, null);
            }
            return new ValidationResult(false, "Web Address required.");
        }
    }
}
