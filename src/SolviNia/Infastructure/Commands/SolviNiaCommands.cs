/*
 * The static constructor creates three WPF routed commands, each with display text, a name and the
 * owner type. They do nothing themselves: a CommandBinding on a window or control must supply the
 * Executed handler.
 */
using System.Windows.Input;

namespace LanviTia.SolviNia.Infastructure.Commands
{
    /// <summary>
    /// SolviNia's routed commands: the test buttons of the web service and SMTP settings.
    /// </summary>
    public class SolviNiaCommands
    {
        public static RoutedUICommand VerifyWebAddress;

        public static RoutedUICommand VerifyReloadUpdateAddress;

        public static RoutedUICommand VerifySMTP;

        static SolviNiaCommands()
        {
            // The first argument is the text a menu item or button shows, the second the command's
            // name.
            VerifyWebAddress = new RoutedUICommand("Verify Web Address...", "VerifyWebAddress", typeof(SolviNiaCommands));
            VerifyReloadUpdateAddress = new RoutedUICommand("Verify Reload Update Address...", "VerifyReloadUpdateAddress", typeof(SolviNiaCommands));
            VerifySMTP = new RoutedUICommand("Verify SMTP...", "VerifySMTP", typeof(SolviNiaCommands));
        }
    }
}
