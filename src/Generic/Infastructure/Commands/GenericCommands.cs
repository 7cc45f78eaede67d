/*
 * Creates one fixed set of routed UI commands, held in static fields and built once in the static
 * constructor, for controls and command bindings to share. Each command carries only display text,
 * a name and GenericCommands as its owner type. The handler and the enabled state come from
 * whichever CommandBinding the command meets as it routes through the element tree. A binding
 * matches a command by its instance, so the control and the binding must read the same field.
 */
using System.Windows.Input;

namespace LanviTia.Generic.Infastructure.Commands
{
    public class GenericCommands
    {
        /// <summary>
        /// Window-level command, followed by commands for moving between pages of a multi-page
        /// form.
        /// </summary>
        public static RoutedUICommand Exit;

        public static RoutedUICommand HelpPage;

        public static RoutedUICommand CancelPage;

        public static RoutedUICommand PreviousPage;

        public static RoutedUICommand NextPage;

        public static RoutedUICommand FinishPage;

        /// <summary>
        /// Commands that commit or abandon an edit in progress.
        /// </summary>
        public static RoutedUICommand SaveEdit;

        public static RoutedUICommand CancelEdit;

        /// <summary>
        /// Record-navigation commands, followed by the record actions add, edit, revert, save,
        /// delete and recover.
        /// </summary>
        public static RoutedUICommand Top;

        public static RoutedUICommand Previous;

        public static RoutedUICommand Next;

        public static RoutedUICommand Bottom;

        public static RoutedUICommand Add;

        public static RoutedUICommand Edit;

        public static RoutedUICommand Revert;

        public static RoutedUICommand Save;

        public static RoutedUICommand Delete;

        public static RoutedUICommand Recover;

        /// <summary>
        /// Form-specific commands follow; their behaviour lives entirely in whatever binds them.
        /// </summary>
        public static RoutedUICommand UseAccountAddress;

        public static RoutedUICommand UseSearchFacility;

        public static RoutedUICommand AddConsignment;

        public static RoutedUICommand  DeleteConsignment;

        public static RoutedUICommand EditConsignment;

        public static RoutedUICommand DeleteManifest;

        public static RoutedUICommand ManifestCompleted;

        /// <summary>
        /// The runtime runs this once, before the first read of any field, so code that reads the
        /// fields through the class never sees null. Because the fields are not readonly, assigning
        /// a new instance later leaves earlier bindings on the old instance.
        /// </summary>
        static GenericCommands()
        {
            // The first argument is the text a menu item shows when it has no header of its own,
            // and the second is the command's name.
            Exit = new RoutedUICommand("Exit...", "Exit", typeof(GenericCommands));
            HelpPage = new RoutedUICommand("Help Page...", "HelpPage", typeof(GenericCommands));
            CancelPage = new RoutedUICommand("Cancel Page...", "CancelPage", typeof(GenericCommands));
            PreviousPage = new RoutedUICommand("Previous Page...", "PreviousPage", typeof(GenericCommands));
            NextPage = new RoutedUICommand("Next Page...", "NextPage", typeof(GenericCommands));
            FinishPage = new RoutedUICommand("Finish Page...", "FinishPage", typeof(GenericCommands));
            CancelEdit = new RoutedUICommand("Cancel Edit...", "CancelEdit", typeof(GenericCommands));
            SaveEdit = new RoutedUICommand("Save Edit...", "SaveEdit", typeof(GenericCommands));
            Top = new RoutedUICommand("Top...", "Top", typeof(GenericCommands));
            Previous = new RoutedUICommand("Previous...", "Previous", typeof(GenericCommands));
            Next = new RoutedUICommand("Next...", "Next", typeof(GenericCommands));
            Bottom = new RoutedUICommand("Bottom...", "Bottom", typeof(GenericCommands));
            Add = new RoutedUICommand("Add...", "Add", typeof(GenericCommands));
            Edit = new RoutedUICommand("Edit...", "Edit", typeof(GenericCommands));
            Revert = new RoutedUICommand("Revert...", "Revert", typeof(GenericCommands));
            Save = new RoutedUICommand("Save...", "Save", typeof(GenericCommands));
            Delete = new RoutedUICommand("Delete...", "Delete", typeof(GenericCommands));
            Recover = new RoutedUICommand("Recover...", "Recover", typeof(GenericCommands));
            UseAccountAddress = new RoutedUICommand("Use Account Address...", "UseAccountAddress", typeof(GenericCommands));
            UseSearchFacility = new RoutedUICommand("Use Search Facility...", "UseSearchFacility", typeof(GenericCommands));
            AddConsignment = new RoutedUICommand("Add Consignment...", "AddConsignment", typeof(GenericCommands));
            DeleteConsignment = new RoutedUICommand("Delete Consignment...", "DeleteConsignment", typeof(GenericCommands));
            EditConsignment = new RoutedUICommand("Edit Consignment...", "EditConsignment", typeof(GenericCommands));
            DeleteManifest = new RoutedUICommand("Delete Manifest...", "DeleteManifest", typeof(GenericCommands));
            ManifestCompleted = new RoutedUICommand("Manifest Completed...", "ManifestCompleted", typeof(GenericCommands));
        }
    }
}
