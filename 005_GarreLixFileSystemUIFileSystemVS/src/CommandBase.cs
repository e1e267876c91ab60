/*
 * Defines a WPF command that runs an entity handler on a typed parameter, and a subclass that
 * fixes that type and exposes a set of routed commands. CommandBase acts only when the parameter
 * is of type T. CanExecute asks the stored filter, while Execute runs the optional validators and
 * then the handler. ShellCommands20 binds T to AccessAccountViewModel, keeps its constructors
 * private, and declares thirteen static RoutedCommand fields, each named and owned by that type.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    
    public class CommandBase<T> : System.Windows.Input.ICommand where T: class
    {
        /// <summary>
        /// Leaves validators null, so Execute calls the handler with no validation step.
        /// </summary>
        protected CommandBase(EntityHandler<T> exe, EntityFilter<T> prob) 
        {
            this.executor = exe;
            this.prober = prob;
        }
        protected CommandBase(EntityHandler<T> exe, EntityFilter<T> prob, EntityMatcher<T>[] valids)
        {
            this.executor = exe;
            this.prober = prob;
            this.validators = valids;
        }
        #region Implementation of ICommand
        /// <summary>
        /// Does nothing when the parameter is null or not a T. Execute does not consult the prober;
        /// only CanExecute does.
        /// </summary>
        public void Execute(object parameter)
        {
            if (parameter is T)
            {
                T p = parameter as T;
                if(validators == null)
                    executor.Invoke(p);
                else
                {
                    // Becomes true once any validator returns false, so it records whether any
                    // check failed.
                    bool result = false;
                    // Every validator is invoked even after one fails. For example, with
                    // validators [a, b] where a returns false and b returns true, result becomes
                    // true after a, b still runs, and the handler is skipped. An empty array
                    // leaves result false, so the handler runs.
                    foreach(var v in validators)
                    {
                        if (!v.Invoke(p) && !result)
                            result = true;
                    }
                    if (!result)
                        executor.Invoke(p);
                }
            }
        }
        /// <summary>
        /// A null parameter gives false, because a null fails the type test before the filter is
        /// called.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return parameter is T && prober.Invoke(parameter as T);
        }
        public event System.EventHandler CanExecuteChanged
        {
            add
            {
                System.EventHandler handler = this.canExecuteChangedHandler;
                System.EventHandler handler2;
                // This is a lock-free update. It builds the combined delegate from the last value
                // it saw and stores it only if the field still holds that value. Otherwise it
                // retries with the newly observed delegate, so two threads subscribing at once
                // cannot overwrite each other.
                do
                {
                    handler2 = handler;
                    System.EventHandler value2 = (System.EventHandler)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.canExecuteChangedHandler, value2, handler2);
                }
                while (handler != handler2);
            }
            remove
            {
                System.EventHandler handler = this.canExecuteChangedHandler;
                System.EventHandler handler2;
                // Uses the same compare-exchange retry as add, but removes the handler instead of
                // combining it.
                do
                {
                    handler2 = handler;
                    System.EventHandler value2 = (System.EventHandler)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.canExecuteChangedHandler, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        #endregion
        System.EventHandler canExecuteChangedHandler;
        EntityHandler<T> executor;
        EntityFilter<T> prober;
        /// <summary>
        /// Null means no validation, which is a different case from an empty array, though both let
        /// the handler run.
        /// </summary>
        EntityMatcher<T>[] validators = null;
    }
    public class ShellCommands20: CommandBase<AccessAccountViewModel>
    {
        private ShellCommands20(EntityHandler<AccessAccountViewModel> exe, EntityFilter<AccessAccountViewModel> prob)
            :base(exe, prob)
        {

        }
        private ShellCommands20(EntityHandler<AccessAccountViewModel> exe, EntityFilter<AccessAccountViewModel> prob, EntityMatcher<AccessAccountViewModel>[] validators)
            :base(exe, prob, validators)
        {
        }
        /// <summary>
        /// The name string and owner type passed here identify the routed command. Each of the
        /// thirteen fields follows the same pattern.
        /// </summary>
        public static readonly System.Windows.Input.RoutedCommand FirstCommand
            = new System.Windows.Input.RoutedCommand("FirstCommand", typeof(ShellCommands20));
        public static readonly System.Windows.Input.RoutedCommand SecondCommand
            = new System.Windows.Input.RoutedCommand("SecondCommand", typeof(ShellCommands20));
        public static readonly System.Windows.Input.RoutedCommand ThirdCommand
            = new System.Windows.Input.RoutedCommand("ThirdCommand", typeof(ShellCommands20));
        public static readonly System.Windows.Input.RoutedCommand FourthCommand
            = new System.Windows.Input.RoutedCommand("FourthCommand", typeof(ShellCommands20));
        public static readonly System.Windows.Input.RoutedCommand FifthCommand
            = new System.Windows.Input.RoutedCommand("FifthCommand", typeof(ShellCommands20));
        public static readonly System.Windows.Input.RoutedCommand SixthCommand
            = new System.Windows.Input.RoutedCommand("SixthCommand", typeof(ShellCommands20));
        public static readonly System.Windows.Input.RoutedCommand SeventhCommand
            = new System.Windows.Input.RoutedCommand("SeventhCommand", typeof(ShellCommands20));
        public static readonly System.Windows.Input.RoutedCommand EighthCommand
            = new System.Windows.Input.RoutedCommand("EighthCommand", typeof(ShellCommands20));
        public static readonly System.Windows.Input.RoutedCommand NinthCommand
            = new System.Windows.Input.RoutedCommand("NinthCommand", typeof(ShellCommands20));
        public static readonly System.Windows.Input.RoutedCommand TenthCommand
            = new System.Windows.Input.RoutedCommand("TenthCommand", typeof(ShellCommands20));
        public static readonly System.Windows.Input.RoutedCommand EleventhCommand
            = new System.Windows.Input.RoutedCommand("EleventhCommand", typeof(ShellCommands20));
        public static readonly System.Windows.Input.RoutedCommand TwelfthCommand
           = new System.Windows.Input.RoutedCommand("TwelfthCommand", typeof(ShellCommands20));
        public static readonly System.Windows.Input.RoutedCommand ThirteenthCommand
            = new System.Windows.Input.RoutedCommand("ThirteenthCommand", typeof(ShellCommands20));
    }
}
