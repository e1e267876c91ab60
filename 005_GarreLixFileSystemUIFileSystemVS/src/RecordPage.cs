using System.Collections.ObjectModel;
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// What the pages of the paged views share: the page's number among its view's pages (counted
	/// from 0 for each page kind until Reset), whether it is loaded, its items with the first and
	/// last of them, and the direction of each sort column. The views' own page kinds add their
	/// view, their pending item lists and the record their next page starts after.
	/// </summary>
	public abstract class RecordPage<TItem> : IPageSource
	{
		private static int pageNumber = 0;

		public enum PageFlag
		{
			Ascending,
			Descending
		}

		protected RecordPage()
		{
			Items = new ObservableCollection<TItem>();
			PageCount = pageNumber++;
		}

		/// <summary>
		/// Numbering starts at 0 again; pages made earlier keep their numbers.
		/// </summary>
		public static void Reset()
		{
			pageNumber = 0;
		}

		public int PageCount { get; set; }
		public int Index { get { return PageCount; } set { PageCount = value; } }
		public bool IsLoaded { get; set; }
		public ObservableCollection<TItem> Items { get; set; }
		public TItem FirstItem { get; set; }
		public TItem LastItem { get; set; }
		public PageFlag[] SortFlags { get; set; } = new PageFlag[7];

		public void LoadPages()
		{
			Items.Clear();
		}

		public IDocumentEntity[] GetPages()
		{
			return Items.OfType<IDocumentEntity>().ToArray();
		}
	}
}
