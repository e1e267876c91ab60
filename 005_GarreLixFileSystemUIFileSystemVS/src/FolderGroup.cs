using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// One page of AccessSecurityViewModel's folder nodes: its place in the view model's page list
	/// (PageCount, also read as Index), the nodes shown, the rows added to it that a submit inserts
	/// (Changes; the view model hands its pending rows in as PendingItems), the records the page was
	/// probed with, and the last record that the next page is read after.
	/// </summary>
	public class FolderGroup : DependencyObject, IPageSource
	{
		public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(FolderGroup), new UIPropertyMetadata(0));

		private static int instanceCounter = 0;

		private bool isLoaded = false;

		public int Level = 0;

		public SortDirection[] SortDirections = new SortDirection[] { SortDirection.Left, SortDirection.Left, SortDirection.Left, SortDirection.Left, SortDirection.Left, SortDirection.Left, SortDirection.Left };

		public UnzipHandler Source5 = null;

		public AccessSecurityViewModel Document = null;

		public FolderNode FirstItem = null;

		public FolderNode LastItem = null;

		public DataRecord8 LastRecord = null;

		public IEnumerable<Data.FileSystemVShellDB.FileItem2> FileRecords = null;

		public IEnumerable<FolderItem2> FolderRecords = null;

		public ObservableCollection<FolderNode> Items { get; set; }

		public ObservableCollection<FolderNode> SelectedItems { get; set; }

		public ObservableCollection<FolderNode> Changes { get; set; }

		public ObservableCollection<FolderNode> PendingItems
		{
			get { return Changes; }
			set { Changes = value; }
		}

		/// <summary>
		/// Each page made takes the next number of a counter that Reset starts again from 0; the
		/// view model sets it to the page's place in its list.
		/// </summary>
		public FolderGroup()
		{
			Items = new ObservableCollection<FolderNode>();
			PageCount = instanceCounter++;
		}

		public static void Reset()
		{
			instanceCounter = 0;
		}

		/// <summary>
		/// The page's index in the view model's list; read from any thread.
		/// </summary>
		public int PageCount
		{
			get
			{
				if (!Dispatcher.CheckAccess())
					return (int)Dispatcher.Invoke(new DispatcherOperationCallback(arg => GetValue(PageCountProperty)), new object[] { null });
				return (int)GetValue(PageCountProperty);
			}
			set { SetValue(PageCountProperty, value); }
		}

		public int Index
		{
			get { return PageCount; }
		}

		public bool IsLoaded
		{
			get { return isLoaded; }
			set { isLoaded = value; }
		}

		public void LoadPages()
		{
			Items.Clear();
		}

		public IDocumentEntity[] GetPages()
		{
			return Items.ToArray();
		}

		public enum SortDirection
		{
			Left = 0,
			Right = 1,
		}
	}
}
