/*
 * A text box, read-only until CanEdit enables it, that runs a bound command whenever focus
 * changes, certain keys are pressed, the box is double-clicked, the caret jumps, or the data
 * context changes. It also switches between a normal style and an alert style to flag input. A
 * RoutedCommand is executed with CommandParameter and CommandTarget. Any other command is checked
 * and executed against a data context; for the current context, InvalidStatus is then used to
 * restyle the box and ValidStateChanged is raised. InvalidStatus and CanEdit are two-way
 * dependency properties whose change callbacks route through their CLR setters.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.View.FileSystemVShellDB
{
    public class StateAlertTextBox : TextBox, ICommandSource
    {
        public StateAlertTextBox()
        {
            // Starts read-only; only the CanEdit setter switches editing on.
            IsReadOnly = true;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // Subscribed after base initialization. A data context change passes the previous
            // context to UpdateEditingState, so the command acts on the object being left, not the
            // new one.
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(StateAlertTextBox_DataContextChanged);
        }

        void StateAlertTextBox_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.UpdateEditingState(e.OldValue);
        }
		 
		public event EventHandler ValidStateChanged;
        
        /// <summary>
        /// The change callback sends the new value through the CanEdit setter. That setter maps it
        /// to IsReadOnly; assigning CanEdit in code changes IsReadOnly without storing the property
        /// value.
        /// </summary>
        public static readonly DependencyProperty CanEditProperty =
            DependencyProperty.Register("CanEdit", typeof(bool), typeof(StateAlertTextBox),
        	new FrameworkPropertyMetadata
        	(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (obj, e) => 
        	{
        		(obj as StateAlertTextBox).CanEdit = (bool)e.NewValue;
        	}
        	));
        
        public bool CanEdit
        {
        	get {return (bool)GetValue(CanEditProperty);}
        	set {
        		IsReadOnly = !value;
            }
        }

        /// <summary>
        /// A bound change runs through the setter, which stores the value and calls UpdateStyle.
        /// Restyling therefore happens whether the status is set by binding or in code.
        /// </summary>
        public static readonly DependencyProperty InvalidStatusProperty =
            DependencyProperty.Register("InvalidStatus", typeof(PropertyValidationInfo), typeof(StateAlertTextBox),
        	new FrameworkPropertyMetadata
        	(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (obj, e) => 
        	{
        		(obj as StateAlertTextBox).InvalidStatus = (PropertyValidationInfo)e.NewValue;
        	}
        	));
        
        public PropertyValidationInfo InvalidStatus
        {
        	get {return GetValue(InvalidStatusProperty) as PropertyValidationInfo;}
        	set {
        		SetValue(InvalidStatusProperty, value);
        		UpdateStyle(value, true);
        	}
        }
        
        Style normalStyle = null;
        Style altertStyle = null;
        /// <summary>
        /// Both styles are looked up once, on first use, by resource key; FindResource throws if a
        /// key cannot be found. A status with UserInputValidated set applies the alert style and
        /// shows the status in a tooltip. Null or any other status restores the normal style and
        /// removes any tooltip.
        /// </summary>
        public void UpdateStyle(PropertyValidationInfo value, bool assign)
        {
        	if (normalStyle == null)
        	{
	        	normalStyle = this.FindResource("TextBoxAlertStyle0") as Style;
	        	altertStyle = this.FindResource("TextBoxAlertStyle1") as Style;
        	}

        	if (value != null && value.UserInputValidated)
        	{
	           		Style = altertStyle;
	        		var tip = ToolTip as ToolTip;	
	        		if (tip == null)
	        		{
	                    // Points this control's resource dictionary at the binding styles file, so
	                    // the FindResource call below can find ValidationInfoDataTemplate. This
	                    // happens only when the tooltip is first created.
	                    Resources.Source = 
	                      new Uri("../Resources/BindingStyles.xaml", UriKind.Relative);
    	        		
	        			tip = new ToolTip();
	        			tip.ContentTemplate = FindResource("ValidationInfoDataTemplate") as DataTemplate;
	        			ToolTip = tip;
	        		}
	        		// The status object itself is the tooltip content, rendered by the data
	        		// template, and it is refreshed on every alert call.
	        		tip.Content = value;
        	}
        	else
        	{
	           		Style = normalStyle;
	           		if (ToolTip != null)
	           			ToolTip = null;
        	}
        }
        
        protected override void OnLostFocus(RoutedEventArgs e)
        {
        	base.OnLostFocus(e);
        	this.UpdateEditingState();
        }
            
        protected override void OnGotFocus(RoutedEventArgs e)
        {
        	base.OnGotFocus(e);
        	this.UpdateEditingState();
        }

        /// <summary>
        /// Caret position after the last text change or mouse-up; -1 until one of these has
        /// happened.
        /// </summary>
        int prevMouseCursorPos = -1;
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
        	base.OnTextChanged(e);
        	prevMouseCursorPos = this.CaretIndex;
        }

        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
        	base.OnPreviewMouseUp(e);
        	
        	// Only a caret jump of more than one character runs the command. For example, moving
        	// from 3 to 7 triggers it, while moving from 3 to 4 does not.
        	if (prevMouseCursorPos != -1 && Math.Abs(prevMouseCursorPos - this.CaretIndex) > 1)
        		this.UpdateEditingState();
        		
        	prevMouseCursorPos = this.CaretIndex;
        }
        
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
        	base.OnPreviewKeyDown(e);
        	// Space, Return and Escape also run the command. e.Handled is not set, so the key
        	// still reaches the text box.
        	if (e.Key == Key.Space || e.Key == Key.Return || e.Key == Key.Escape)
        		this.UpdateEditingState();
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
        	base.OnMouseDoubleClick(e);
        	this.UpdateEditingState();
        }

        void UpdateEditingState()
        {
        	this.UpdateEditingState(this.DataContext);
        }

        /// <summary>
        /// A RoutedCommand is executed directly, with no CanExecute check and whatever dc is. Any
        /// other command runs only with a non-null dc that it reports as executable. When dc is the
        /// current data context, InvalidStatus is cleared before the command runs and read
        /// afterwards to refresh the style before ValidStateChanged is raised.
        /// </summary>
        void UpdateEditingState(object dc)
        {
            if (Command != null)
            {
            	var cmd = Command as RoutedCommand;
            	if (cmd != null)  // diffrenet context, such as DataGrid;
            	{
    			    cmd.Execute(CommandParameter, CommandTarget);
            	}
                else if (dc != null)
                {
                    if (Command.CanExecute(dc))
                    {
                        var hasInvalidStatus = InvalidStatus != null;
                        if (dc == this.DataContext && hasInvalidStatus)
                        {
                        	InvalidStatus.Clear();
                        }
                        Command.Execute(dc);
                        
                        if (dc == this.DataContext)
                        {
                            UpdateStyle(InvalidStatus, false);
                            if (ValidStateChanged != null)
                                ValidStateChanged(this, EventArgs.Empty);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Command, CommandTarget and CommandParameter implement ICommandSource and are backed by
        /// the dependency properties below.
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public IInputElement CommandTarget
        {
            get { return (IInputElement)GetValue(CommandTargetProperty); }
            set { SetValue(CommandTargetProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// Changing Command calls CommandChanged, which moves the CanExecuteChanged subscription
        /// from the old command to the new one.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(StateAlertTextBox),
                new PropertyMetadata((ICommand)null,
                    new PropertyChangedCallback(CommandChanged)));
        public static readonly DependencyProperty CommandTargetProperty =
            DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(StateAlertTextBox),
                new PropertyMetadata((IInputElement)null));
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(StateAlertTextBox),
                new PropertyMetadata((object)null));

        private static void CommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            StateAlertTextBox c = (StateAlertTextBox)d;
            c.HookUpCommand((ICommand)e.OldValue, (ICommand)e.NewValue);
        }

        void HookUpCommand(ICommand oldCommand, ICommand newCommand)
        {
            // Removal runs only when there was an old command; AddCommand ignores a null new
            // command.
            if (oldCommand != null)
                this.RemoveCommand(oldCommand, newCommand);
            this.AddCommand(oldCommand, newCommand);
        }

        void RemoveCommand(ICommand oldCommand, ICommand newCommand)
        {
            if (CanExecuteChangedHandler != null)
                oldCommand.CanExecuteChanged -= CanExecuteChangedHandler;
        }

        void AddCommand(ICommand oldCommand, ICommand newCommand)
        {
            if (newCommand != null)
            {
                if (CanExecuteChangedHandler == null)
                    CanExecuteChangedHandler = new EventHandler(this.CanExecuteChanged);
                newCommand.CanExecuteChanged += CanExecuteChangedHandler;
            }
        }

        /// <summary>
        /// Static, created on the first non-null command, and reused for every later subscription
        /// and removal.
        /// </summary>
        private static EventHandler CanExecuteChangedHandler = null;
        /// <summary>
        /// Empty, so changes in a command's availability do not change the control.
        /// </summary>
        void CanExecuteChanged(object sender, EventArgs e)
        {
        }
    }
}
