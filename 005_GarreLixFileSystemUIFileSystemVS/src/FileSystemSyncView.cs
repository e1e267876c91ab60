/*
 * Holds sync state for a WPF view: a data context shared by every instance, two events whose
 * handler lists are updated without locks, a per-instance active flag kept in WPF's dependency
 * property store, and a process-wide initialized flag.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	using System;
	using System.Data.Linq;
	using System.Threading;
	using System.Windows;
	
	
	public partial class FileSystemSyncView : DependencyObject
	{
		
		/// <summary>
		/// Static, so one context serves all views, and assigning it affects every instance.
		/// </summary>
		public static FileSystemVShellDataContext DataContext;

		public event StringPredicate Saved
		{
			add
			{
				StringPredicate current = savedHandler;
				StringPredicate previous;
				// Retries until no other thread replaced the handler between the read and the
				// swap, so concurrent subscriptions are never lost.
				do
				{
					previous = current;
					StringPredicate combined = (StringPredicate)Delegate.Combine(previous, value);
					current = Interlocked.CompareExchange(ref savedHandler, combined, previous);
				}
				while (current != previous);
			}
			remove
			{
				StringPredicate current = savedHandler;
				StringPredicate previous;
				do
				{
					previous = current;
					StringPredicate reduced = (StringPredicate)Delegate.Remove(previous, value);
					current = Interlocked.CompareExchange(ref savedHandler, reduced, previous);
				}
				while (current != previous);
			}
		}
		
		public event ErrorFilter Refreshed
		{
			add
			{
				ErrorFilter current = refreshedHandler;
				ErrorFilter previous;
				do
				{
					previous = current;
					ErrorFilter combined = (ErrorFilter)Delegate.Combine(previous, value);
					current = Interlocked.CompareExchange(ref refreshedHandler, combined, previous);
				}
				while (current != previous);
			}
			remove
			{
				ErrorFilter current = refreshedHandler;
				ErrorFilter previous;
				do
				{
					previous = current;
					ErrorFilter reduced = (ErrorFilter)Delegate.Remove(previous, value);
					current = Interlocked.CompareExchange(ref refreshedHandler, reduced, previous);
				}
				while (current != previous);
			}
		}
		
		public bool IsActive
		{
			get
			{
				// The value comes from the dependency property store rather than a field, so WPF
				// bindings and styles can supply it.
				return ((bool)(this.GetValue(__962484600Property)));
			}
			set
			{
				this.SetValue(__962484600Property, value);
			}
		}
		
		public static bool IsInitialized
		{
			get
			{
				// Static and shared by all instances; unlike the handler lists, it is read and
				// written without synchronization.
				return isInitialized;
			}
			set
			{
				isInitialized = value;
			}
		}
	}
}
