#pragma warning disable 1591

namespace GarreLix.FileSystem.VShell {
    
    
    /// <summary>
    /// Коллекция <see cref="T:System.Windows.Input.RoutedCommand"/>
    /// </summary>
    public class ShellCommands {
        
        /// <summary>
        /// A RoutedCommand only raises PreviewExecuted/Executed (and the CanExecute pair) from the
        /// command target upward through the element tree, so the first CommandBinding found for
        /// this exact instance does the work. Bindings match by object reference, not by the name
        /// string, so the single static readonly instance is what every binding and invoker must
        /// share.
        /// </summary>
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand01 = new global::System.Windows.Input.RoutedCommand("ShellCommand01", typeof(ShellCommands));
        
        /// <summary>
        /// The (name, ownerType) constructor leaves InputGestures empty, so this command has no
        /// keyboard shortcut. A gesture has to be added to its InputGestures or through an
        /// InputBinding somewhere else.
        /// </summary>
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand02 = new global::System.Windows.Input.RoutedCommand("ShellCommand02", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand03 = new global::System.Windows.Input.RoutedCommand("ShellCommand03", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand04 = new global::System.Windows.Input.RoutedCommand("ShellCommand04", typeof(ShellCommands));
        
        /// <summary>
        /// If no CommandBinding on the route handles CanExecute, the command reports false. A
        /// button or menu item bound to it is then disabled rather than failing on click.
        /// </summary>
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand05 = new global::System.Windows.Input.RoutedCommand("ShellCommand05", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand06 = new global::System.Windows.Input.RoutedCommand("ShellCommand06", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand07 = new global::System.Windows.Input.RoutedCommand("ShellCommand07", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand08 = new global::System.Windows.Input.RoutedCommand("ShellCommand08", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand09 = new global::System.Windows.Input.RoutedCommand("ShellCommand09", typeof(ShellCommands));
        
        /// <summary>
        /// All these fields are set by the type initializer, in declaration order, the first time
        /// any member of ShellCommands is touched. If one constructor call throws, the whole class
        /// fails to initialize and none of the commands can be used.
        /// </summary>
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand10 = new global::System.Windows.Input.RoutedCommand("ShellCommand10", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand11 = new global::System.Windows.Input.RoutedCommand("ShellCommand11", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand12 = new global::System.Windows.Input.RoutedCommand("ShellCommand12", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand13 = new global::System.Windows.Input.RoutedCommand("ShellCommand13", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand14 = new global::System.Windows.Input.RoutedCommand("ShellCommand14", typeof(ShellCommands));
        
        /// <summary>
        /// The constructor rejects an empty name or a null owner type with an exception. Any new
        /// entry added here needs a non-empty string and typeof(ShellCommands) to keep
        /// initialization from breaking for every command.
        /// </summary>
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand15 = new global::System.Windows.Input.RoutedCommand("ShellCommand15", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand16 = new global::System.Windows.Input.RoutedCommand("ShellCommand16", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand17 = new global::System.Windows.Input.RoutedCommand("ShellCommand17", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand18 = new global::System.Windows.Input.RoutedCommand("ShellCommand18", typeof(ShellCommands));
        
        /// <summary>
        /// XAML usually reaches these through {x:Static} on the field name. Renaming a field breaks
        /// those references at load time, while editing only the name string leaves routing
        /// unchanged.
        /// </summary>
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand19 = new global::System.Windows.Input.RoutedCommand("ShellCommand19", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand20 = new global::System.Windows.Input.RoutedCommand("ShellCommand20", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand21 = new global::System.Windows.Input.RoutedCommand("ShellCommand21", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand22 = new global::System.Windows.Input.RoutedCommand("ShellCommand22", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand23 = new global::System.Windows.Input.RoutedCommand("ShellCommand22", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand24 = new global::System.Windows.Input.RoutedCommand("ShellCommand22", typeof(ShellCommands));
        
        /// <summary>
        /// readonly stops the field from being reassigned, but the command object is still mutable.
        /// Gestures added to its InputGestures collection apply application-wide for every element
        /// that uses it.
        /// </summary>
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand25 = new global::System.Windows.Input.RoutedCommand("ShellCommand25", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand26 = new global::System.Windows.Input.RoutedCommand("ShellCommand26", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand27 = new global::System.Windows.Input.RoutedCommand("ShellCommand27", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand28 = new global::System.Windows.Input.RoutedCommand("ShellCommand28", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand29 = new global::System.Windows.Input.RoutedCommand("ShellCommand29", typeof(ShellCommands));
        
        /// <summary>
        /// The owner type is recorded with the command for identification and serialization only.
        /// It does not restrict which elements may execute the command or bind handlers for it.
        /// </summary>
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand30 = new global::System.Windows.Input.RoutedCommand("ShellCommand30", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand31 = new global::System.Windows.Input.RoutedCommand("ShellCommand31", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand32 = new global::System.Windows.Input.RoutedCommand("ShellCommand32", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand33 = new global::System.Windows.Input.RoutedCommand("ShellCommand33", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand34 = new global::System.Windows.Input.RoutedCommand("ShellCommand34", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand35 = new global::System.Windows.Input.RoutedCommand("ShellCommand35", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand36 = new global::System.Windows.Input.RoutedCommand("ShellCommand36", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand37 = new global::System.Windows.Input.RoutedCommand("ShellCommand37", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand38 = new global::System.Windows.Input.RoutedCommand("ShellCommand38", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand39 = new global::System.Windows.Input.RoutedCommand("ShellCommand39", typeof(ShellCommands));
        
        /// <summary>
        /// Nothing in this class executes a command. Calling Execute with a target element starts
        /// the route from that element, and with a null target routing begins at the element that
        /// has keyboard focus.
        /// </summary>
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand40 = new global::System.Windows.Input.RoutedCommand("ShellCommand40", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand41 = new global::System.Windows.Input.RoutedCommand("ShellCommand41", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand42 = new global::System.Windows.Input.RoutedCommand("ShellCommand42", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand43 = new global::System.Windows.Input.RoutedCommand("ShellCommand43", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand44 = new global::System.Windows.Input.RoutedCommand("ShellCommand44", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand45 = new global::System.Windows.Input.RoutedCommand("ShellCommand45", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand46 = new global::System.Windows.Input.RoutedCommand("ShellCommand46", typeof(ShellCommands));
        
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand47 = new global::System.Windows.Input.RoutedCommand("ShellCommand47", typeof(ShellCommands));
        
        /// <summary>
        /// This is the last declared command. Appending more keeps the existing fields and their
        /// initialization order untouched, while removing one breaks every binding or XAML
        /// reference to it.
        /// </summary>
        public static readonly global::System.Windows.Input.RoutedCommand ShellCommand48 = new global::System.Windows.Input.RoutedCommand("ShellCommand48", typeof(ShellCommands));
    }
}

#pragma warning restore 1591
