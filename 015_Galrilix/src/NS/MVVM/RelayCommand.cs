using System;
using System.Windows.Input;

namespace NS.MVVM {
	/// <summary>A command that runs an Action without a parameter.</summary>
	public class RelayCommand : ICommand {
		private readonly Action execute;
		private readonly Func<bool> canExecute;

		public RelayCommand(Action execute) : this(execute, null) { }

		public RelayCommand(Action execute, Func<bool> canExecute) {
			this.execute = execute;
			this.canExecute = canExecute;
		}

		/// <summary>
		/// With no predicate the command can always execute.
		/// </summary>
		public bool CanExecute(object parameter) => canExecute?.Invoke() ?? true;

		public void Execute(object parameter) {
			if (null != execute) {
				execute();
			}
		}

		public event EventHandler CanExecuteChanged {
			// Relies on WPF requerying command state on input events; the command never raises
			// this itself.
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}
	}
	/// <summary>A basic command that runs an Action.</summary>
	public class RelayCommand<T> : ICommand {
		private readonly Action<T> execute;
		private readonly Func<T, bool> canExecute;

		#region Constructors

		/// <summary>Creates a new command that can always execute.</summary>
		/// <param name="execute">The execution logic.</param>
		public RelayCommand(Action<T> execute) : this(execute, null) { }

		/// <summary>
		/// Creates a new command.
		/// </summary>
		/// <param name="execute">The execution logic.</param>
		/// <param name="canExecute">The execution status logic.</param>
		public RelayCommand(Action<T> execute, Func<T, bool> canExecute) {
			this.execute = execute;
			this.canExecute = canExecute;
		}

		#endregion
		#region ICommand Members

		/// <summary>
		/// The parameter is cast to T; another type throws InvalidCastException, and null throws
		/// when T is a value type.
		/// </summary>
		public bool CanExecute(object parameter) { return (null == canExecute ? true : canExecute((T)parameter)); }

		public void Execute(object parameter) {
			if (null != execute) {
				execute((T)parameter);
			}
		}

		public event EventHandler CanExecuteChanged {
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}

		#endregion
	}
}
