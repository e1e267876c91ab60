/*
 * Declares an entity of the shell's document model that exposes its record, children and siblings,
 * runs queries over page views, and saves, commits or discards its changes. It extends
 * INotifyPropertyChanging and INotifyPropertyChanged, so implementers raise a changing
 * notification before a property update and a changed one after it. Queries take a PageHost view,
 * a filter string and a refresh flag. The Begin variants add a Dispatcher, a callback and a state
 * object, and return an IAsyncResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Win = System.Windows;using System.Windows.Threading;using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	/// <summary>
	/// Provides item access to entities, and event notification of changes to the
	/// item set.
	/// </summary>
	public interface IDocumentEntity :
		System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged {
		
		/// <summary>
		/// WeakReference entries don't keep observers alive, so any entry's Target may be null once
		/// its object has been collected.
		/// </summary>
		List<WeakReference> Observers { get; set; }
		#region --Paging--
		/// <summary>
		/// Encapsulates paging specifications.
		/// </summary>
		IPagedDocument Document { get; }
		#endregion
		string Identifier { get; }
		string DisplayName { get; }
		bool IsReadOnly2 { get; }
		bool IsHidden { get; }
		RecordBase Record { get; }
		IDocumentEntity[] Children { get; }
		IDocumentEntity[] Siblings { get; }
		PageHost[] Filters { get; set; }
		IPageSource[] Search(PageHost view, string filter, bool Refresh);
		IAsyncResult BeginSearch(PageHost view, string filter, bool Refresh, Dispatcher dispatcher, System.AsyncCallback callback, object state);
		IPageSource[] Lookup(PageHost view, string filter, bool Refresh);
		IPageSource[] Resolve(PageHost view, string filter, bool Refresh);
		IAsyncResult BeginResolve(PageHost view, string filter, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state);
		IPageSource[] Find(PageHost view, string filter, bool Refresh);
		IPageSource[] FindByName(string filter);
		IPageSource[] FindByPath(string filter);
		IDocumentEntity[] Select(PageHost view, string filter, bool Refresh);
		IAsyncResult BeginSelect(PageHost view, string filter, bool Refresh, Dispatcher dispatcher, System.AsyncCallback callback, object state);
		IDocumentEntity[] Collect(PageHost view, string filter, bool Refresh);
		/// <summary>
		/// The null default is compiled into each call site, so changing it requires callers to be
		/// rebuilt.
		/// </summary>
		void Save(RecordKind[] kinds = null);
		void Commit();
		void Discard();
	}
}
