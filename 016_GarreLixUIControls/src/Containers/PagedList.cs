namespace GarreLix.UIControls.Containers
{
    using System;
    using System.Collections;
    using System.Collections.ObjectModel;

    /// <summary>
    /// The elements of a list property (List of PropertySheetListItem) as pages of editors. When
    /// the host allows paging (IsModified) a page holds Host.Columns editors, else one page holds all.
    /// </summary>
    public class PagedList
    {
        public ContainerType Host = null;
        /// <summary>
        /// The T of the list's PropertySheetListItem&lt;T&gt;.
        /// </summary>
        public Type ItemType = null;
        public IList List = null;
        public ObservableCollection<Page> Pages = new ObservableCollection<Page>();

        /// <summary>
        /// Makes one editor per list element, bound to the element's Value.
        /// </summary>
        public void RebuildPages()
        {
            Pages.Clear();
            if (List == null) return;
            int size = Host.IsModified && Host.Columns > 0 ? Host.Columns : Math.Max(List.Count, 1);
            var valueProperty = typeof(PropertySheetListItem<>).MakeGenericType(ItemType).GetProperty("Value");
            for (int i = 0; i < List.Count; i++)
            {
                if (i % size == 0) Pages.Add(new Page() { Set = this });
                Page page = Pages[Pages.Count - 1];
                var editor = new EditorControl() { type = ItemType, Property = valueProperty, ListIndex = i, SetHolder = page };
                page.Add(editor);
                if (List[i] != null)
                {
                    editor.LoadFrom(List[i]);
                    List[i].GetType().GetProperty("Editor").SetValue(List[i], editor, null);
                }
            }
        }
    }

    /// <summary>
    /// One page of editors of a <see cref="PagedList"/>.
    /// </summary>
    public class Page : ObservableCollection<EditorControl>
    {
        public PagedList Set { get; set; }
    }
}
