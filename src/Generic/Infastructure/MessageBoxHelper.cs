using System.Windows;
using LanviTia.Generic.Infastructure.Forms;

namespace LanviTia.Generic.Infastructure
{
    public static class MessageBoxHelper
    {
        /// <summary>
        /// Shows the message without waiting for it, so the caller can go on (hide or close its
        /// window, start work). The box closes on OK, on the timeout in milliseconds when above
        /// zero, or with a hidden owner.
        /// </summary>
        public static void ShowOk(Window owner, string message, MessageBoxType messageType, int timeout = 0)
        {
            new MessageBoxForm(owner, message, messageType, timeout).Show();
        }

        /// <summary>
        /// Asks the question and waits for the answer: true for Yes, false for No, null when the
        /// box is closed without either.
        /// </summary>
        public static bool? YesNo(Window owner, string message)
        {
            MessageBoxForm.HelperDialogueResult = null;
            new MessageBoxForm(owner, message, MessageBoxType.YesNo, 0).ShowDialog();
            return MessageBoxForm.HelperDialogueResult;
        }
    }
}
