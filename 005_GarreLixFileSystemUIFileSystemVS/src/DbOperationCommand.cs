/*
 * Defines five WPF routed commands for database operations, each owned by this type, plus private
 * constructors that pass PrinterNode handlers to CommandBase.
 */
using System.Windows.Input;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class DbOperationCommand : CommandBase<PrinterNode>
    {
        /// <summary>
        /// Static readonly fields, so every binding shares the same command instance.
        /// </summary>
        public static readonly RoutedCommand ExecuteCommand = new RoutedCommand("ExecuteCommand", typeof(DbOperationCommand));
        public static readonly RoutedCommand ClearCommand = new RoutedCommand("ClearCommand", typeof(DbOperationCommand));
        public static readonly RoutedCommand RefreshCommand = new RoutedCommand("RefreshCommand", typeof(DbOperationCommand));
        public static readonly RoutedCommand ResetCommand = new RoutedCommand("ResetCommand", typeof(DbOperationCommand));
        public static readonly RoutedCommand SaveCommand = new RoutedCommand("SaveCommand", typeof(DbOperationCommand));
        
        /// <summary>
        /// Private, so only this class can create instances.
        /// </summary>
        private DbOperationCommand(EntityHandler<PrinterNode> exe, EntityFilter<PrinterNode> prob) : base(exe, prob) {}

        /// <summary>
        /// Also forwards the validator array to the base.
        /// </summary>
        private DbOperationCommand(EntityHandler<PrinterNode> exe, EntityFilter<PrinterNode> prob, EntityMatcher<PrinterNode>[] validators)
            : base(exe, prob, validators) { }
    }
}
