/*
 * Restricts and validates a user's first name, last name and e-mail boxes. Preview handlers beep
 * before input reaches a box, and they block it where they set Handled. Name boxes take only
 * letters, whitespace, hyphens and apostrophes, and the e-mail box refuses spaces and drops that
 * are not a whole address. Save_Helper turns binding errors, empty boxes and the e-mail pattern
 * into one pass/fail result.
 */
using LanviTia.Generic.Infastructure.CustomClasses;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace LanviTia.Generic.Infastructure.UserControls
{
    /// <summary>
    /// Interaction logic for UserName.xaml
    /// </summary>
    public partial class UserName : UserControl
    {
        public UserName()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 1. kod ne dozvoljava da se premasi odredjen broj karaktera u textboxu
        /// 2. kod ne dozvoljava da se u textboxu pisu drugi karakteri osim: velikih i malih engleskih slova, space-a i crtice
        /// 3. kod ne dozvoljava da se u textboxu drag drop-uje text koji nije validan
        /// </summary>
        #region kod

        private void name_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            cTextBox tmp = sender as cTextBox;
            // At the length limit, only Backspace, Delete and the left and right arrows pass
            // silently. Other keys beep but are not marked handled, so MaxLength itself stops the
            // extra text.
            if ((tmp.Text.Length == tmp.MaxLength)
                    && (e.Key != Key.Back && e.Key != Key.Delete
                    && e.Key != Key.Left && e.Key != Key.Right))
            {
                System.Media.SystemSounds.Beep.Play();
            }
        }

        private void name_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Each composed chunk is tested, usually one character, so typing "O'Neil" passes
            // while "3" beeps and is discarded.
            Regex regex = new Regex("^[A-Za-z\\s\\-\\']*$");
            if (!regex.IsMatch(e.Text))
            {
                System.Media.SystemSounds.Beep.Play();
                e.Handled = true;
            }
        }

        private void name_PreviewDrop(object sender, DragEventArgs e)
        {
            object data = e.Data.GetData(DataFormats.Text);
            // Non-text data converts to an empty string, which matches, so such drops go through.
            // Dropped names take the same characters as typed ones.
            Regex regex = new Regex("^[A-Za-z\\s\\-\\']*$");
            if (!regex.IsMatch(Convert.ToString(data)))
            {
                System.Media.SystemSounds.Beep.Play();
                e.Handled = true;
            }
        }


        private void email_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            cTextBox tmp = sender as cTextBox;
            if ((tmp.Text.Length == tmp.MaxLength)
                    && (e.Key != Key.Back && e.Key != Key.Delete
                    && e.Key != Key.Left && e.Key != Key.Right))
            {
                System.Media.SystemSounds.Beep.Play();

            }
            else if (e.Key == Key.Space)
            {
                System.Media.SystemSounds.Beep.Play();
                e.Handled = true;
            }
        }

        private void email_PreviewDrop(object sender, DragEventArgs e)
        {
            object data = e.Data.GetData(DataFormats.Text);
            Regex regex = new Regex("^([\\w-\\.'!#$%&*/=+?^{|}~]+)@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.)|(([\\w-]+\\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\\]?)$");
            if (!regex.IsMatch(Convert.ToString(data)))
            {
                System.Media.SystemSounds.Beep.Play();
                e.Handled = true;
            }
        }

        private void cTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            cTextBox temp = sender as cTextBox;

            // An emptied box keeps any error it already has.
            if (temp.Text.Length > 0)
            {
                System.Windows.Controls.Validation.ClearInvalid(temp.GetBindingExpression(TextBox.TextProperty));
            }
        }

        private void cTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            cTextBox temp = sender as cTextBox;
            // Only a box left blank pushes its value to the source, so its binding's validation
            // runs even though nothing was typed.
            if (temp != null &&  String.IsNullOrEmpty(temp.Text))
                temp.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }


        #endregion

        public bool Save_Helper()
        {
            // Every field needs no binding error and non-empty text, and the e-mail must also
            // match the drop pattern.
            return (
                    !this.email.GetBindingExpression(TextBox.TextProperty).HasError
                    && Regex.IsMatch(this.email.Text, "^([\\w-\\.'!#$%&*/=+?^{|}~]+)@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.)|(([\\w-]+\\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\\]?)$")
                    && !String.IsNullOrEmpty(this.email.Text)
                    && !this.firstName.GetBindingExpression(TextBox.TextProperty).HasError
                    && !String.IsNullOrEmpty(this.firstName.Text)
                    && !this.lastName.GetBindingExpression(TextBox.TextProperty).HasError
                    && !String.IsNullOrEmpty(this.lastName.Text)
                    );
        }

    }
}
