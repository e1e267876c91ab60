/*
 * Runs one page load for the FileSystemDataSource held in ackt. Under a lock on that source, Run
 * either completes at once with a CompletedAsyncResult when a cancel has been requested by the
 * time the lock is held, or creates a new FileListFilter, sets its page numbers from CurrentPage
 * and PageCount, and fills its file entries once FileSystemSyncView is initialized.
 * OnLoadCompleted passes a finished result and Callback to the source's CompleteLoad.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media.Media3D;
using System.Windows.Shell;
using System.Reflection.Emit;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Concurrent;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{ 
	public partial class FileSystemDataSource : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private sealed partial class LoadOperation
		{
			public void Run()
			{
				this.ackt.CancelRequested = false;
				
				lock(this.ackt) {
					if (this.ackt.CancelRequested)
					{
						this.ackt.CompleteLoad(new CompletedAsyncResult {
							AsyncState = this.AsyncState
						}, this.Callback);
						return;
					}
					
					// Invoke blocks until the delegate has run on the dispatcher thread, so the
					// new filter is in place before its page fields are set below.
					this.Dispatcher.Invoke(new Action(delegate() {
						this.ackt.extFileEMails = new FileListFilter();
					}));
					
					if (!(this.ackt.extFileEMails.PageIndex == this.CurrentPage)) {
						this.ackt.extFileEMails.PageIndex = this.CurrentPage;
						this.ackt.extFileEMails.RequestedPage = this.CurrentPage;
					}
					
					if (!(this.ackt.extFileEMails.CurrentPageIndex == this.PageCount)) {
						this.ackt.extFileEMails.CurrentPageIndex = this.PageCount;
					}
					
					if (FileSystemSyncView.IsInitialized) {
						// The query is deferred: only FileEntry2 nodes pass, and they are read
						// from ExtFileNodes each time FileEntries is enumerated rather than copied
						// here.
						this.ackt.extFileEMails.FileEntries = (this.ackt.Data as ItemContainer).ExtFileNodes.Where(d => d is FileEntry2).Select(d => d as FileEntry2);
					}
				}
			}
			
			public void OnLoadCompleted(IAsyncResult ar)
			{
				this.ackt.CompleteLoad(ar, this.Callback);
			}
		}
		
	}

}
