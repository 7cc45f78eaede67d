/*
 * Code-behind for a user-editing form with password, confirm-password and password-hint fields,
 * each pushed to its data source through binding expressions. Typed passwords and hints are cut to
 * 20 characters, and a flag makes the handler skip the change event that the cut itself raises.
 * Leaving the password box pushes its value and empties the confirm box. Leaving the confirm box
 * validates it against the bound User. Save_Helper reports success only when there are no binding
 * errors, both password and hint are non-empty, the confirmation has been validated since the last
 * typed password edit, and the nested user name control agrees.
 */
using LanviTia.Generic.Business.Model;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LanviTia.Generic.Infastructure.CustomClasses;
namespace LanviTia.Generic.Infastructure.UserControls
{
    /// <summary>
    /// Interaction logic for UserEdit.xaml
    /// </summary>
    public partial class UserEdit : UserControl
    {
        /// <summary>
        /// Set just before a password is cut so that the change event raised by the cut is skipped
        /// once; one flag serves both password boxes.
        /// </summary>
        bool charRemoved = false;
        /// <summary>
        /// Set by typing in either password box and cleared only by ValidateConfirmPassword, so
        /// Save_Helper returns false until the confirmation is checked again after an edit.
        /// </summary>
        public bool PasswordChanged = false;
        public UserEdit()
        {
            InitializeComponent();
        }

        private void password_PasswordChanged(object sender, RoutedEventArgs e)
        {
            passwordChangeHelper(sender);
        }

        private void password_LostFocus(object sender, RoutedEventArgs e)
        {
            PasswordBox pb = sender as PasswordBox;
            BindingExpression be = pb.GetBindingExpression(PasswordBoxAssistant.BoundPassword);
            if (be != null) be.UpdateSource();
            // Emptying the confirm box means a confirmation typed for an earlier password is never
            // kept.
            ClearConfirmPasswordBox();
        }

        private void confirmPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            passwordChangeHelper(sender);
        }

        private void confirmPassword_LostFocus(object sender, RoutedEventArgs e)
        {
            ValidateConfirmPassword();
        }

        private void passwordHint_TextChanged(object sender, TextChangedEventArgs e)
        {
            cTextBox tb = sender as cTextBox;
            BindingExpression be = tb.GetBindingExpression(TextBox.TextProperty);
            // The source is updated before any cut. For 21 characters, the text is set to the
            // first 20, which raises this event again; that second event takes the else branch and
            // only resets the flag.
            if (!tb.CharRemoved)
            {
                be.UpdateSource();
                if (tb.Text.Length > 20)
                {
                    tb.CharRemoved = true;
                    tb.Text = tb.Text.Substring(0, 20);
                    // Puts the caret at the end, after the cut text.
                    tb.Select(tb.Text.Length, 0);
                }
            }
            else {
                tb.CharRemoved = false;
            }
        }

        private void passwordHint_LostFocus(object sender, RoutedEventArgs e)
        {
            cTextBox tb = sender as cTextBox;
            // Trims surrounding spaces before the final push, so the source never keeps them.
            tb.Text = tb.Text.Trim();
            BindingExpression be = tb.GetBindingExpression(TextBox.TextProperty);
            be.UpdateSource();
        }

        public void ValidateConfirmPassword()
        {
            // Before the control is loaded there is no box to validate, and the call does nothing.
            if (confirmPassword.IsLoaded)
            {
                PasswordChanged = false;
                BindingExpression be = confirmPassword.GetBindingExpression(PasswordBoxAssistant.BoundPassword);
                User user = be.DataItem as User;
                if (user != null)
                {
                    // ValidateConfirm is true only while this source update runs and is reset
                    // right after it.
                    user.ValidateConfirm = true;
                    if (be != null) be.UpdateSource();
                    user.ValidateConfirm = false;
                }
                else {
                    if (be != null) be.UpdateSource();
                }
            }
        }

        public void ClearConfirmPasswordBox()
        {
            // Pushes the empty value as well, so the bound confirmation is cleared along with the
            // box.
            confirmPassword.Password = string.Empty;
            BindingExpression be = confirmPassword.GetBindingExpression(PasswordBoxAssistant.BoundPassword);
            if (be != null) be.UpdateSource();
        }

        private void passwordChangeHelper(object sender)
        {
            // Only edits typed into the box that raised the change count; programmatic sets while
            // unfocused, such as loading, are ignored.
            PasswordBox tb = sender as PasswordBox;
            if (tb.IsLoaded && tb.IsFocused)
            {
                PasswordChanged = true;
                BindingExpression be = tb.GetBindingExpression(PasswordBoxAssistant.BoundPassword);
                if (!charRemoved)
                {
                    // A 21st character beeps and is cut off. The caret is then put after the 20th
                    // character by calling PasswordBox's non-public Select(start, length) through
                    // reflection.
                    if (tb.Password.Length > 20)
                    {
                        System.Media.SystemSounds.Beep.Play();
                        charRemoved = true;
                        tb.Password = tb.Password.Substring(0, 20);
                        tb.GetType().GetMethod("Select",
                            System.Reflection.BindingFlags.Instance |
                            System.Reflection.BindingFlags.NonPublic)
                             .Invoke(tb, new object[] { 20, 0 });
                        be.UpdateSource();
                    }
                }
                else
                {
                    // This run is the event raised by the cut above, so it only resets the flag.
                    charRemoved = false;
                }
            }
        }

        public bool Save_Helper()
        {
            // Every condition must hold. Leaving any field empty or in error, or typing a password
            // without validating the confirmation afterwards, makes this return false.
            return !password.GetBindingExpression(PasswordBoxAssistant.BoundPassword).HasError
                && !string.IsNullOrEmpty(password.Password)
                && !confirmPassword.GetBindingExpression(PasswordBoxAssistant.BoundPassword).HasError
                && !passwordHint.GetBindingExpression(TextBox.TextProperty).HasError
                && !string.IsNullOrEmpty(passwordHint.Text)
                && !PasswordChanged
                && userNameUC.Save_Helper();
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Starts a process for the link's absolute URI and marks the event handled so the
            // hyperlink does not navigate any further.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }
}
