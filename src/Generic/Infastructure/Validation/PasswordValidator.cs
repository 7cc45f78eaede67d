/*
 * Validation rule for a password field. It fails with vPasswordText followed by " required." when
 * the value is null, or when the unwrapped value is empty or not a string; otherwise it passes.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace LanviTia.Generic.Infastructure.Validation
{
    public class PasswordValidator : ValidationRule
    {
        /// <summary>
        /// Field label used in the message; "Password" gives "Password required.".
        /// </summary>
        public string vPasswordText { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value != null)
            {
                string password = BindingHelper.GetBoundValue(value) as string;
                if (string.IsNullOrEmpty(password))
                {
                    return new ValidationResult(false, vPasswordText + " required.");
                }
                else
                {
                    return new ValidationResult(true, null);
                }
            }
            else
            {
                return new ValidationResult(false, vPasswordText + " required.");
            }
        }
    }
}
