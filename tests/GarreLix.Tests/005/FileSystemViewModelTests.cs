using System;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.Tests.UIControls;
using Xunit;

namespace GarreLix.Tests
{
   // The folder entry view model over a FileRecord25 row (before the hub is initialized). It is a WPF
   // dependency object registered with PresentationCore metadata, so these run on Windows only.
   [Collection("data context")]
   public class FileSystemViewModelTests
   {
      // Releasing the record (Source = null) clears the values the model showed from it.
      [WpfFact]
      public void ReleasingTheRecordClearsItsValues()
      {
	 FileSystemSyncView.IsInitialized = false;
	 var model = new FileSystemViewModel(new FileRecord25 { Name = "a" });
	 Assert.Equal("a", model.Name);

	 model.Source = null;
	 Assert.Null(model.Source);
	 Assert.Null(model.Name);
      }

      // A child whose cached parent model has released its record finds its parent again by key
      // (none here) instead of reading the released record.
      [WpfFact]
      public void ParentAfterTheParentReleasedItsRecord()
      {
	 FileSystemSyncView.IsInitialized = false;
	 var parent = new FileSystemViewModel(new FileRecord25 { Name = "p" });
	 var child = new FileSystemViewModel(new FileRecord25 { Name = "c" });
	 child.Parent = parent;

	 parent.Source = null;
	 Assert.Null(child.Parent);
      }

      // A load that fails on the worker (the model's record is not a CacheItem) is raised on the
      // dispatcher, and the caller's callback is not told it completed.
      [WpfFact]
      public void AFailedRefreshIsRaisedNotReportedDone()
      {
	 FileSystemSyncView.IsInitialized = false;
	 var model = new FileSystemViewModel(new FileRecord25 { Name = "a" });
	 Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
	 var frame = new DispatcherFrame();
	 Exception raised = null;
	 bool completed = false;
	 DispatcherUnhandledExceptionEventHandler onError = (s, e) => { raised = e.Exception; e.Handled = true; frame.Continue = false; };
	 dispatcher.UnhandledException += onError;
	 var timer = new DispatcherTimer(TimeSpan.FromSeconds(10), DispatcherPriority.Normal, (s, e) => frame.Continue = false, dispatcher);
	 try
	 {
	    FileSystemSyncView.IsInitialized = true;
	    model.BeginRefresh(0, 10, true, dispatcher, ar => { completed = true; frame.Continue = false; }, null);
	    Dispatcher.PushFrame(frame);
	 }
	 finally
	 {
	    timer.Stop();
	    dispatcher.UnhandledException -= onError;
	    FileSystemSyncView.IsInitialized = false;
	 }

	 Assert.False(completed);
	 Assert.IsType<NullReferenceException>(raised.InnerException);
      }
   }
}
