/*
 * Requires a non-empty depot name during WPF binding validation. Null, empty and non-string values
 * all fail silently with one message, and any other string passes.
 */
using LanviTia.Generic.Infastructure.Validation;
using System.Globalization;
using System.Windows.Controls;

namespace LanviTia.SolviNia.UI.Validation
{
    public class DepotNameValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value != null)
            {
                // The as cast yields null for a non-string value, which then fails the empty
                // check.
                string depotName = BindingHelper.GetBoundValue(value) as string;
                if (string.IsNullOrEmpty(depotName))
                {
                    return new ValidationResult(false, "Depot Name required.");
                }
                return new ValidationResult(true, null);
            }
            return new ValidationResult(false, "Depot Name required.");
        }
    }
}
