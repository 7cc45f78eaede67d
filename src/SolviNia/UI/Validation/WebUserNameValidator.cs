/*
 * Requires a non-empty web service user name during WPF binding validation. Null, empty and
 * non-string values fail with one message and no sound, and any other string passes.
 */
using LanviTia.Generic.Infastructure.Validation;
using System.Globalization;
using System.Windows.Controls;

namespace LanviTia.SolviNia.UI.Validation
{
    public class WebUserNameValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value != null)
            {
                // The as cast turns a non-string value into null, so it fails as empty.
                string webUserName = BindingHelper.GetBoundValue(value) as string;

                if (string.IsNullOrEmpty(webUserName))
                {
                    return new ValidationResult(false, "Web Service User Name required.");
                }

                return new ValidationResult(true, null);
            }
            return new ValidationResult(false, "Web Service User Name required.");
        }
    }
}
