/*
 * Shows a short message window whose icon, buttons and system sound depend on a MessageBoxType,
 * and which can close itself after a timeout. Every close request from OK, Yes, No or the timer
 * goes through close_Helper. If the owner is hidden, close_Helper closes the owner. If the owner
 * is visible, it closes every MessageBoxForm that owner holds. With no owner, it closes only
 * itself. The Yes and No buttons set the static HelperDialogueResult, which all instances share.
 * Other closes leave it unchanged, so a caller reading it after an OK or a timeout sees whatever
 * value was set before.
 */
using System.Windows;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Windows.Automation;
using System.Windows.Controls;
using System;
using LanviTia.Generic.Infastructure.CustomClasses;

namespace LanviTia.Generic.Infastructure.Forms
{
    /// <summary>
    /// Chooses icon, buttons and sound in the constructor. Wait shows the info icon, hides OK and
    /// does not make Yes or No visible.
    /// </summary>
    public enum MessageBoxType
    {
        Wait,
        Information,
        Warning,
        YesNo
    }

    public partial class MessageBoxForm : Window
    {
        /// <summary>
        /// The timeout is in milliseconds, and zero or less means no auto-close.
        /// </summary>
        int timeout; 
        private DispatcherTimer dispatcherTimer;
        public static bool? HelperDialogueResult;

        public MessageBoxForm(Window window, string _message, MessageBoxType messageType, int _timeout)
        {
            InitializeComponent();

            message.Text = _message;

            timeout = _timeout;

            // With no owner, the window is centred on the screen; with an owner, its placement is
            // left to the window's own settings.
            if( window != null )
            {
                this.Owner = window;
            }
            else
            {
                this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            switch (messageType)
            {
                case MessageBoxType.YesNo:

                    info.Visibility = Visibility.Visible;
                    btnOk.Visibility = Visibility.Collapsed;
                    btnNo.Visibility = Visibility.Visible;
                    btnYes.Visibility = Visibility.Visible;

                    // The window is built on its dispatcher's thread, so Invoke runs the sound at
                    // once, during construction and before the window is shown.
                    Action yesNoPlaySound = delegate ()
                    {
                        System.Media.SystemSounds.Asterisk.Play();
                    };
                    this.Dispatcher.Invoke(yesNoPlaySound);
                    break;
                case MessageBoxType.Wait:

                    info.Visibility = Visibility.Visible;
                    btnOk.Visibility = Visibility.Collapsed;

                    Action waitPlaySound = delegate ()
                    {
                        System.Media.SystemSounds.Asterisk.Play();
                    };
                    this.Dispatcher.Invoke(waitPlaySound);
                    break;
                case MessageBoxType.Information:
                    info.Visibility = Visibility.Visible;

                    Action infoPlaySound = delegate ()
                    {
                        System.Media.SystemSounds.Asterisk.Play();
                    };
                    this.Dispatcher.Invoke(infoPlaySound);

                    break;
                case MessageBoxType.Warning:
                    warning.Visibility = Visibility.Visible;

                    Action warnPlaySound = delegate ()
                    {
                        System.Media.SystemSounds.Exclamation.Play();
                    };
                    this.Dispatcher.Invoke(warnPlaySound);
                    
                    break;
                // Reached only by an integer cast to MessageBoxType that matches none of the four
                // names; it hides both icons.
                default:
                    info.Visibility = Visibility.Collapsed;
                    warning.Visibility = Visibility.Collapsed;
                    break;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if ( timeout > 0 )
            {
                dispatcherTimer = new DispatcherTimer();

                dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
                // The integer division drops the remainder: 2500 ms gives a 2-second interval, and
                // 1 to 999 ms gives zero, so the box closes on the first tick after loading.
                dispatcherTimer.Interval = new TimeSpan(0, 0, timeout / 1000);

                dispatcherTimer.Start();
            }
            
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first keeps the timer from firing again if the close is redirected or
            // cancelled.
            dispatcherTimer.Stop();
            close_Helper();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            close_Helper();
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            HelperDialogueResult = true;
            close_Helper();
        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            HelperDialogueResult = false;
            close_Helper();
        }

        private void close_Helper()
        {
            // When an owner closes, WPF also closes the windows it owns, so this box goes with it.
            if (this.Owner != null && this.Owner.Visibility == Visibility.Hidden)
            {
                this.Owner.Close();
            } 
            else if (this.Owner != null)
            {
                // Sibling message boxes are matched by type name, so a visible owner loses all of
                // its open message boxes at once, including this one.
                foreach( var window in this.Owner.OwnedWindows)
                {
                    if (window.GetType().Name == "MessageBoxForm")
                    {
                        ((Window)window).Close();
                    }
                }
            }
            else
            {
                // Without an owner, only this window closes.
                this.Close();
            }
        }

        /// <summary>
        /// Closing this dialog while its owner is hidden is cancelled, and the owner is closed
        /// instead. Either way its timer stops, so it cannot close the owner's later boxes.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (dispatcherTimer != null)
                dispatcherTimer.Stop();
            if( this.Owner != null && this.Owner.Visibility == Visibility.Hidden )
            {
                e.Cancel = true;
                this.Owner.Close();
            }
        }

    }
}
