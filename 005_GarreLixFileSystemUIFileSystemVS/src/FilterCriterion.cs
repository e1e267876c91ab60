/*
 * Turns a user-entered column filter into a text expression: FilterExpression joins ColumnName,
 * the operator text in the selected or default rule's Options, and FilterValue, and returns null
 * while the criterion is blank or inactive. Changing the value, or the rule while a value exists,
 * calls ValueChanged unless the static SuppressNotifications flag is set. The column and the
 * owning document are held through weak references. The rest are small helpers: dependency-object
 * validation groups and messages, an entity-carrying exception, an already-finished IAsyncResult,
 * an ObservableCollection that sends each change to every subscriber on that subscriber's own
 * dispatcher, and an in-place update extension.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Contexts;
using System.Threading;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.ComponentModel;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public class FilterCriterion : FilterItemBase
	{
		/// <summary>
		/// Public delegate field, called with this criterion as the only argument; it is a plain
		/// field, so assigning it replaces any earlier handler.
		/// </summary>
		public System.Action<FilterCriterion> ValueChanged = null;
		private string filterValue = "";
		private string display = "";
		private bool isEnabled = true;
		private double weight = 120;
		private FilterRule[] rules = null;
		private FilterRule selectedRule = null;
		/// <summary>
		/// Because these are weak references, Column and Context read as null when nothing was
		/// assigned or once the target has been collected.
		/// </summary>
		private WeakReference columnRef = null;
		private bool isActive = true;
		private bool isEmpty = true;
		private WeakReference contextRef = null;

		public FilterCriterion(IPagedDocument @set, string columnName, string label, FileNode item)
		{
			Label = label;
			ColumnName = columnName;
			Column = item;
			Context = @set;
		}

		public string Label {get; private set;}
		public string ColumnName {get; private set;}
		public string FilterValue
		{
			get { return filterValue; }
			set
			{
				if (filterValue != value)
				{
					filterValue = value;
					// IsEmpty is updated before ValueChanged runs, so handlers already see the new
					// state; text made only of whitespace counts as empty.
					IsEmpty = string.IsNullOrWhiteSpace(value);
					if (ValueChanged != null && !SuppressNotifications) ValueChanged(this);
				}
			}
		}
		public string Display
		{
			get { return display; }
			set
			{
				if (display != value)
				{
					display = value;
					RaisePropertyChanged("Display");
				}
			}
		}
		public bool IsEnabled
		{
			get { return isEnabled; }
			set 
			{ 
				if (isEnabled != value) 
				{ 
					isEnabled = value; 
					RaisePropertyChanged("IsEnabled"); 
				}
			}
		}
		public double Weight
		{
			get { return weight;  }
			set { weight = value;  }
		}
		public FilterRule[] Rules
		{
			get { return rules; }
			set { rules = value; }
		}
		public FilterRule SelectedRule
		{
			get { return selectedRule; }
			set
			{
				if (selectedRule != value)
				{
					selectedRule = value;
					// A rule change notifies only when a value is present, because with an empty
					// value FilterExpression is null whatever rule is chosen.
					if (!IsEmpty && ValueChanged != null && !SuppressNotifications) ValueChanged(this);
				}
			}
		}
		public FileNode Column
		{
			get { return columnRef == null ? null : columnRef.Target as FileNode; }
			private set { columnRef = new WeakReference(value); }
		}
		public bool IsCurrentColumn
		{
			get { return Context.CurrentItem == Column; }
		}
		public bool IsActive
		{
			get { return isActive; }
			set 
			{ 
				if (isActive != value) 
				{ 
					isActive = value; 
					RaisePropertyChanged("IsActive"); 
				}
			}
		}
		public bool IsEmpty
		{
			get { return isEmpty; }
			set
			{
				if (isEmpty != value)
				{
					isEmpty = value;
					RaisePropertyChanged("IsEmpty"); 
				}
			}
		}
		public string DataType { get; set; }
		public override string FilterExpression
		{
			get
			{
				// Three cases give no filter: a blank value, an inactive criterion, or IsEmpty set
				// directly even though a value is present.
				if(string.IsNullOrWhiteSpace(filterValue) || !IsActive || isEmpty) return null;

				FilterRule rule = SelectedRule;
                // With no selected rule, the first rule marked IsDefault is used; Take(1) keeps
                // SingleOrDefault from throwing when several rules are defaults.
                if (rule == null) rule = Rules.Where(d => d.IsDefault).Take(1).SingleOrDefault();
				if (rule == null) return null;

                string valFilter = null;
                if (DataType == "String")
                {
                    // Options starting with "!" (but not the "!=" operator itself) wrap the
                    // positive form in a negation: Options "!X" on column Name with value abc
                    // gives !( Name X "abc" ), while "!=" gives Name != "abc".
                    if (rule.Options.StartsWith("!") && rule.Options != "!=")
                        valFilter = "!( " + ColumnName + " " + rule.Options.TrimStart('!') + " \"" + FilterValue + "\" )";
                    else
                        valFilter = ColumnName + " " + rule.Options + " \"" + FilterValue + "\"";
                }
                else
                {
                    // Non-string values are inserted unquoted; DateTime values are first
                    // normalised by FormatDateTime.
                    if (!rule.Options.Contains("range"))
                    {
                        var dstrFilter = FilterValue;
                        if (DataType == "DateTime") FormatDateTime(ref dstrFilter);
                        valFilter = ColumnName + " " + rule.Options + " " + dstrFilter;
                    }
                    else
                    {
                        // Range values are written as "lower,upper", and only the first two
                        // comma-separated parts are used as bounds.
                        var valsFilter = FilterValue.Split(',');
                        if (DataType == "DateTime")
                        {
                            for (int i = 0; i < valsFilter.Length; i++) FormatDateTime(ref valsFilter[i]);
                        }
                        valFilter = "";
                        // A "!" prefix builds the complement of the range: each bound is flipped
                        // and the parts are joined with ||, all inside parentheses.
                        if (rule.Options.StartsWith("!"))
                        {
                            valFilter += "( ";
                            // The last two characters of Options choose inclusive "[" or "]"
                            // versus exclusive "(" or ")" bounds. Example for column Size, bounds
                            // 1 and 5 with "[)": Size >= 1 && Size < 5, negated ( Size < 1 || Size
                            // >= 5 ). If none of the four suffixes matches, the result is empty,
                            // or "(  )" when negated.
                            if (rule.Options.EndsWith("[]"))
                                valFilter += ColumnName + " < " + valsFilter[0] + " || " + ColumnName + " > " + valsFilter[1];
                            else if (rule.Options.EndsWith("[)"))
                                valFilter += ColumnName + " < " + valsFilter[0] + " || " + ColumnName + " >= " + valsFilter[1];
                            else if (rule.Options.EndsWith("(]"))
                                valFilter += ColumnName + " <= " + valsFilter[0] + " || " + ColumnName + " > " + valsFilter[1];
                            else if (rule.Options.EndsWith("()"))
                                valFilter += ColumnName + " <= " + valsFilter[0] + " || " + ColumnName + " >= " + valsFilter[1];
                            valFilter += " )";
                        }
                        else
                        {
                            if (rule.Options.EndsWith("[]"))
                                valFilter += ColumnName + " >= " + valsFilter[0] + " && " + ColumnName + " <= " + valsFilter[1];
                            else if (rule.Options.EndsWith("[)"))
                                valFilter += ColumnName + " >= " + valsFilter[0] + " && " + ColumnName + " < " + valsFilter[1];
                            else if (rule.Options.EndsWith("(]"))
                                valFilter += ColumnName + " > " + valsFilter[0] + " && " + ColumnName + " <= " + valsFilter[1];
                            else if (rule.Options.EndsWith("()"))
                                valFilter += ColumnName + " > " + valsFilter[0] + " && " + ColumnName + " < " + valsFilter[1];
                        }
                    }
                }
                return valFilter;
			}
		}

        /// <summary>
        /// Parses the text with DateTime.Parse, which uses the current culture and throws
        /// FormatException on unparseable input, then rewrites it in place as zero-padded
        /// year-month-day hour:minute:second followed by the " Ltc" suffix.
        /// </summary>
        private void FormatDateTime(ref string val)
        {
            DateTime dt = DateTime.Parse(val);
            val = dt.Year.ToString("D4") + "-" + dt.Month.ToString("D2")
			+ "-" + dt.Day.ToString("D2") + " " + dt.Hour.ToString("D2")
			+ ":" + dt.Minute.ToString("D2") + ":" + dt.Second.ToString("D2") + " Ltc";
        }

		public IPagedDocument Context
		{
			get { return contextRef == null ? null : contextRef.Target as IPagedDocument; }
			set { contextRef = new WeakReference(value); }
		}
		/// <summary>
		/// Static, so it is shared by every criterion: while it is true neither setter calls
		/// ValueChanged, but PropertyChanged notifications are still raised.
		/// </summary>
		public static bool SuppressNotifications = false;
	}
	/// <summary>
	/// A named group of validation messages; Name and Tag are dependency properties, while the
	/// message list is a plain field.
	/// </summary>
	public class ValidationGroup : DependencyObject
	{
		public string Tag
		{
			get { return (string)GetValue(TagProperty); }
			set { SetValue(TagProperty, value); }
		}
		public string Name
		{
			get { return (string)GetValue(NameProperty); }
			set { SetValue(NameProperty, value); }
		}
		public List<ValidationMessage> Messages
		{
			get { return messages; }
			set { messages = value; }
		}
		private List<ValidationMessage> messages = new List<ValidationMessage>();
		public ValidationGroup(string name)
		{
			Name = name;
		}

		public void Add(ValidationMessage message)
		{
			messages.Add(message);
		}
		public void Clear()
		{
			messages.Clear();
		}

		/// <summary>
		/// Matches on Code only, so two different message objects with the same code count as the
		/// same message.
		/// </summary>
		public bool Contains(ValidationMessage message)
		{
			foreach (ValidationMessage code in messages)
			{
				if (code.Code == message.Code) return true;
			}
			return false;
		}

		public bool HasMessages
		{
			get
			{
				// Checks for null because the Messages setter accepts any list, including null.
				return messages != null && messages.Count > 0;
			}
		}

		protected static readonly DependencyProperty TagProperty =
			DependencyProperty.Register("Tag", typeof(string), typeof(ValidationGroup), new UIPropertyMetadata(""));
		private static readonly DependencyProperty NameProperty =
			DependencyProperty.Register("Name", typeof(string), typeof(ValidationGroup), new UIPropertyMetadata(""));

	}

    /// <summary>
    /// A single validation entry; Message, Code and Description default to null and IsError
    /// defaults to false.
    /// </summary>
    public class ValidationMessage : DependencyObject
    {
        public ValidationMessage() { }
        private static readonly DependencyProperty MessageProperty =
                DependencyProperty.Register("Message", typeof(string), typeof(ValidationGroup), new UIPropertyMetadata(null));
        public string Message
		{
			get { return (string)GetValue(MessageProperty); }
			set { SetValue(MessageProperty, value); }
		}
        private static readonly DependencyProperty CodeProperty =
                DependencyProperty.Register("Code", typeof(string), typeof(ValidationGroup), new UIPropertyMetadata(null));
        public string Code
        {
            get { return (string)GetValue(CodeProperty); }
            set { SetValue(CodeProperty, value); }
        }
        private static readonly DependencyProperty DescriptionProperty =
                DependencyProperty.Register("Description", typeof(string), typeof(ValidationGroup), new UIPropertyMetadata(null));
        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
			set { SetValue(DescriptionProperty, value); }
		}
        private static readonly DependencyProperty IsErrorProperty =
                DependencyProperty.Register("IsError", typeof(bool), typeof(ValidationGroup), new UIPropertyMetadata(false));
        public bool IsError
        {
            get { return (bool)GetValue(IsErrorProperty); }
            set { SetValue(IsErrorProperty, value); }
        }
	}
    /// <summary>
    /// Carries the entity involved in the failure in the public entity field, which stays null when
    /// the parameterless constructor is used.
    /// </summary>
    public class EntityException<EntityUI> : Exception where EntityUI : class
    {
        public EntityUI entity = null;
        public EntityException() { }
        public EntityException(EntityUI _entity)
        {
            entity = _entity;
        }
    }

	/// <summary>
	/// An IAsyncResult that always reports completion, and synchronous completion, but has no wait
	/// handle, so callers must check IsCompleted rather than wait on AsyncWaitHandle.
	/// </summary>
	public class CompletedAsyncResult : IAsyncResult
	{
		public object AsyncState {get; set;}
		public System.Threading.WaitHandle AsyncWaitHandle { get { return null; } }
		public bool IsCompleted { get { return true; } }
		public bool CompletedSynchronously { get { return true; } }
		public CompletedAsyncResult()
		{
		}
	}


    /// <summary>
    /// Pairs the dispatcher captured at subscription time with a wrapper that invokes the
    /// subscriber's handler.
    /// </summary>
    class DispatchedHandler
	{
		public System.Windows.Threading.Dispatcher Dispatcher { get; set; }
		public Action<System.Collections.Specialized.NotifyCollectionChangedEventArgs> Action { get; set; }

		public DispatchedHandler(System.Windows.Threading.Dispatcher dispatcher, Action<System.Collections.Specialized.NotifyCollectionChangedEventArgs> action)
		{
			Dispatcher = dispatcher;
			Action = action;
		}
	}
	/// <summary>
	/// Replaces the CollectionChanged event storage with a dictionary keyed by handler, so each
	/// change is delivered on the dispatcher of the thread that subscribed.
	/// </summary>
	public class DispatchingObservableCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>
	{
		private Dictionary<System.Collections.Specialized.NotifyCollectionChangedEventHandler, DispatchedHandler> collectionChangedHandlers;
		public DispatchingObservableCollection()
		{
			collectionChangedHandlers = new Dictionary<System.Collections.Specialized.NotifyCollectionChangedEventHandler, DispatchedHandler>();
		}

		public DispatchingObservableCollection(IEnumerable<T> collection) : base(collection)
		{
			collectionChangedHandlers = new Dictionary<System.Collections.Specialized.NotifyCollectionChangedEventHandler, DispatchedHandler>();
		}

		protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			KeyValuePair<System.Collections.Specialized.NotifyCollectionChangedEventHandler, DispatchedHandler>[] collectionChangedHandlersArray;
			// Handlers are copied under the lock so that subscribing or unsubscribing during
			// delivery neither blocks nor changes the dictionary while it is being enumerated.
			lock (collectionChangedHandlers) collectionChangedHandlersArray = collectionChangedHandlers.ToArray();

			if (collectionChangedHandlersArray.Length > 0)
			{
				foreach (var item in collectionChangedHandlersArray)
				{
					// .Dispatcher.CheckAccess is not Enough
					if (item.Value.Dispatcher == null)
					{
						// The subscribing thread had no dispatcher, so the handler runs directly
						// on the thread that changed the collection.
						item.Value.Action(e);
					}
					else
					{
						// Invoke is synchronous at DataBind priority: the change waits until each
						// subscriber's handler has finished on its own thread before moving on to
						// the next.
						item.Value.Dispatcher.Invoke(item.Value.Action, System.Windows.Threading.DispatcherPriority.DataBind, e);
					}
				}
			}
		}

		/// <summary>
		/// Occurs when the collection changes.
		/// </summary>
		public override event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged
		{
			add
			{
				// FromThread returns null when the subscribing thread has no dispatcher, which
				// leads to direct invocation later.
				System.Windows.Threading.Dispatcher dispatcher = System.Windows.Threading.Dispatcher.FromThread(System.Threading.Thread.CurrentThread);
				// Keyed by the handler delegate, so adding the same handler twice makes
				// Dictionary.Add throw ArgumentException, and removing a handler that was never
				// added does nothing.
				lock (collectionChangedHandlers) collectionChangedHandlers.Add(value, new DispatchedHandler(dispatcher, (args) => value(this, args)));
			}
			remove
			{
				lock (collectionChangedHandlers) collectionChangedHandlers.Remove(value);
			}
		}
	}


    /// <summary>
    /// Provides additional update methods for generic collections.
    /// </summary>
    public static class UpdateExtensions
    {
        /// <summary>
        /// Updates all elements in a collection.
        /// </summary>
        /// <typeparam name="TSource">Type of source elements.</typeparam>
        /// <param name="source">Source collection.</param>
        /// <param name="update">Function for updating.</param>
        /// <returns>The number of updated elements.</returns>
        /// <exception cref="ArgumentNullException">One of the specified arguments is null.</exception>
        /// <exception cref="NotSupportedException">Elements of the source collection are of value "type".</exception>
        public static int Update<TSource>(this IEnumerable<TSource> source, Func<TSource> update)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (update == null) throw new ArgumentNullException("update");
            // Value types are rejected because the delegate would receive a copy, so any change it
            // made would be lost.
            if (typeof(TSource).IsValueType) throw new NotSupportedException("value type elements are not supported by update.");

            // The count is the number of elements visited, since every element is passed to
            // update.
            int count = 0;
            foreach (var element in source)
            {
                update(element);
                count++;
            }
            return count;
        }
        
        /// <summary>
        /// Represents a method that updates an element.
        /// </summary>
        public delegate void Func<TArg0>(TArg0 element);
    }
}
