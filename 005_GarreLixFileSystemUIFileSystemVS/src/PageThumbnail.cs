/*
 * Represents one page node in a lazily loaded tree of FilterValue items. Children start as the
 * single shared Placeholder; expanding, selecting or EnsureLoaded swaps it for the page's
 * entities, which are registered in the session's ItemMap so each entity gets one FilterValue that
 * can be reused across thumbnails. Parent, session and page are held through weak references, so
 * their getters can return null once those objects are collected or if they were never set.
 * Session and Page must still be alive whenever children are loaded or the node is selected.
 */
using System;
using System.Xml.Serialization;
using System.Windows;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using SL = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class PageThumbnail : DependencyObject
    {
        int _pageIndex;

        public PageThumbnail() { }

        public PageThumbnail(FilterValue parent, PageHost session, IPageSource page)
        {
            _children = new ObservableCollection<FilterValue>();
            // The placeholder child marks the node as not yet loaded and gives the tree something
            // to show before expansion.
            _children.Add(Placeholder);
            ParentItem = parent;
            Session = session;
            Page = page;
            // The index is read from the page's PageCount once here and is not refreshed later.
            PageIndex = page.PageCount;
        }

        // Override in derived view models to create items of the proper type.
        public virtual FilterValue CreateItem()
        {
            return new FilterValue();
        }

        public virtual FilterValue CreateItem(IDocumentEntity handle)
        {
            return new FilterValue(handle);
        }

        public virtual FilterValue CreateItem(FilterValue parent, PageThumbnail page, IDocumentEntity handle)
        {
            return new FilterValue(parent, page, handle);
        }

        /// <summary>
        /// A single instance is shared by every thumbnail, so IsLoaded can test for it by
        /// reference.
        /// </summary>
        public static FilterValue Placeholder = new FilterValue();

        public int PageIndex
        {
            get { return _pageIndex; }
            set { _pageIndex = value; }
        }

        public string PageNumber
        {
            get
            {
                // Shown one-based: PageIndex 0 gives "1".
                return (PageIndex + 1).ToString();
            }
            // N.B. has no effect -- exists to avoid exceptions in serialization.
            set {}
        }

        public string PageLabel
        {
            get
            {
                return string.Format(SL.PageNoFmt, PageIndex + 1);
            }
            // N.B. has no effect -- exists to avoid exceptions in serialization.
            set {}
        }

        public bool IsLoaded
        {
            get
            {
                // Loaded means anything other than exactly the one placeholder: a page that loaded
                // no entities has Count 0 and still counts as loaded.
                return Children.Count != 1 || Children[0] != Placeholder;
            }
            set
            {
                // Setting true changes nothing; setting false resets to the placeholder so the
                // next expand or select reloads.
                if (!value)
                {
                    Children.Clear();
                    Children.Add(Placeholder);
                }
            }
        }

        System.WeakReference _parentReference = null;
        public FilterValue ParentItem
        {
            get
            {
                return _parentReference == null ? null : _parentReference.Target as FilterValue;
            }
            set
            {
                // Only a weak reference is stored, so this thumbnail does not keep its parent
                // alive.
                _parentReference = new System.WeakReference(value);
            }
        }

        System.WeakReference _sessionReference = null;
        public PageHost Session
        {
            get
            {
                return _sessionReference == null ? null : _sessionReference.Target as PageHost;
            }
            set
            {
                _sessionReference = new System.WeakReference(value);
            }
        }

        System.WeakReference _pageReference = null;
        public IPageSource Page
        {
            get
            {
                return _pageReference == null ? null : _pageReference.Target as IPageSource;
            }
            set
            {
                _pageReference = new System.WeakReference(value);
            }
        }

        bool _isExpanded = false;
        public virtual bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                // Children are loaded before the expanded flag is stored.
                if (value && !IsLoaded) LoadChildren();
                _isExpanded = value;
            }
        }

        // flags the select page of this group.
        bool _isSelected = false;
        public virtual bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (value)
                {
                    if (!IsLoaded) LoadChildren();
                    // Registers this node as the session's selected page, which needs the session
                    // still alive.
                    Session.SelectedPage = this;
                }
                _isSelected = value;
            }
        }

        ObservableCollection<FilterValue> _children = null;
        public ObservableCollection<FilterValue> Children
        {
            get { return _children; }
        }

        // force the creation and marking of the group whether it's been turned on.
        public void EnsureLoaded()
        {
            if (!IsLoaded) LoadChildren();
        }

        public void LoadChildren()
        {
            // Removes the placeholder first; LoadPages and SetCurrentPage run before GetPages is
            // enumerated.
            _children.Clear();
            Page.LoadPages();
            Session.Book.SetCurrentPage(Page);
            foreach (IDocumentEntity entity in Page.GetPages())
                AddPageItem(entity, false, false);
        }

        public void AddPageItem(IDocumentEntity handle, bool insertFirst = false, bool markOnly = false)
        {
            FilterValue item;
            // Every call except markOnly without insertFirst takes this create-or-attach path;
            // with insertFirst true, markOnly only sets the flag.
            if (insertFirst || !markOnly)
            {
                // ItemMap keys items by entity, so an entity already seen elsewhere reuses its
                // FilterValue instead of getting a duplicate.
                if (!Session.ItemMap.TryGetValue(handle, out item))
                {
                    item = CreateItem(ParentItem, this, handle);
                    item.Identifier = item.Entity.DisplayName;
                    item.IsFirst = insertFirst;
                    item.IsMarked = markOnly;
                    Session.ItemMap.Add(handle, item);
                    // An item found in the map that is already among these children is left
                    // unchanged.
                    if (insertFirst) _children.Insert(0, item); else _children.Add(item);
                }
                else if (!_children.Contains(item))
                {
                    item.IsFirst = insertFirst;
                    item.IsMarked = markOnly;
                    item.OwnerThumbnail = this;
                    // Moves the shared item under this thumbnail's parent when the parent ids
                    // differ.
                    if (item.ParentItem.Id != ParentItem.Id) item.ParentItem = ParentItem;
                    // Adds a weak reference to the current parent only if no existing reference
                    // already points at that same object.
                    if (item.ParentReferences.Where(reference => ReferenceEquals(reference.Target as FilterValue, ParentItem)).Count() == 0)
                        item.ParentReferences.Add(new System.WeakReference(ParentItem));
                    if (insertFirst) _children.Insert(0, item); else _children.Add(item);
                }
            }
            else
            {
                // The mark-only path only updates the flags of a child already on this page; if
                // none matches, nothing is created or added.
                item = _children.Where(child => child.Entity == handle).SingleOrDefault();
                if (item != null)
                {
                    item.IsFirst = false;
                    item.IsMarked = markOnly;
                }
            }
        }
    }
}
