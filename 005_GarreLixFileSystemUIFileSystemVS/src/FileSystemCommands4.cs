namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System.Linq.Expressions;
    using System.Windows.Input;

    /// <summary>Provides routed commands for file item operations that command sources such as ButtonBase and MenuItem can bind to.</summary>
    public class
        FileSystemCommands4 : CommandBase<FileItemDto> {
        /// <summary>Initializes a new instance of the <see cref="FileSystemCommands4" /> class.</summary>
        /// <param name="exe">The execute.</param>
        /// <param name="prob">The prob.</param>
        private
            FileSystemCommands4(EntityHandler<FileItemDto> exe, EntityFilter<FileItemDto> prob) : base(exe, prob) {
            // Both constructors are private, so only code inside this class can create an
            // instance. The four routed commands are static and need no instance, so controls can
            // bind to them without one. The body does nothing further: the execute handler and
            // filter go straight to the base constructor.
            return;
        }

        /// <summary>Initializes a new instance of the <see cref="FileSystemCommands4" /> class.</summary>
        /// <param name="exe">The execute.</param>
        /// <param name="prob">The prob.</param>
        /// <param name="validators">The validators.</param>
        private
            FileSystemCommands4(EntityHandler<FileItemDto> exe, EntityFilter<FileItemDto> prob, EntityMatcher<FileItemDto>[] validators) : base(exe, prob, validators) {
            // This overload differs only in also passing the validators array to the base
            // constructor. Nothing here checks whether the array is null or empty, so that is left
            // to the base class.
            return;
        }

        /// <summary>
        /// Represents the routed command that confirms. This field is read-only.
        /// </summary>
        public static readonly RoutedCommand ConfirmCommand = new RoutedCommand("ConfirmCommand", typeof (FileSystemCommands4));

        /// <summary>
        /// Represents the routed command that cancels. This field is read-only.
        /// </summary>
        public static readonly RoutedCommand CancelCommand = new RoutedCommand("CancelCommand", typeof (FileSystemCommands4));

        /// <summary>
        /// Represents the routed command that refreshes. This field is read-only.
        /// </summary>
        public static readonly RoutedCommand RefreshCommand = new RoutedCommand("RefreshCommand", typeof (FileSystemCommands4));

        /// <summary>
        /// Represents the routed command that deletes. This field is read-only.
        /// </summary>
        public static readonly RoutedCommand DeleteCommand = new RoutedCommand("DeleteCommand", typeof (FileSystemCommands4));
    }
}
