/*
 * Splits a list of POP messages into numbered pages of mails and shows a sliding window of those
 * pages for WPF binding. SetMails fills AllPages with the mails sorted newest first. The private
 * FirstVisiblePageIndex then copies a run of up to VisiblePageCount pages into VisiblePages and
 * selects the first of them. A page and its pager keep selection in step: a page's IsSelected
 * setter makes it the pager's SelectedPage, and the pager's SelectedPage setter marks the page
 * selected. Changing MailsPerPage to 10 or more regroups all mails into new pages, and the next
 * and previous commands move the window one whole window at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using System.Collections.ObjectModel;
using Extra.Mail;
using Galrilix.Network.Emails;

namespace Pop3Downloader.ViewModels
{
    /// <summary>
    /// One page of mails, numbered by Index, that reports its selection to the MailPager that owns
    /// it.
    /// </summary>
    public class MailPage : DependencyObject
    {
        #region Owner
        /// <summary>
        /// Held weakly, so a page does not keep its pager alive; Owner reads back null once the
        /// pager is collected or if no owner was set.
        /// </summary>
        private WeakReference ownerReference = null;
        public MailPager Owner
        {
            get { return ownerReference == null ? null : ownerReference.Target as MailPager; }
            set { ownerReference = new WeakReference(value); }
        }
        #endregion

        #region Index
        public static readonly DependencyProperty IndexProperty = DependencyProperty.Register("Index", typeof(int), typeof(MailPage), new UIPropertyMetadata(0));
        public int Index
        {
            get { return (int)GetValue(IndexProperty); }
            set { SetValue(IndexProperty, value); }
        }
        #endregion
        #region DisplayNumber
        /// <summary>
        /// One-based number for display, so Index 3 shows as 4; the setter does nothing, so a
        /// two-way binding cannot change it.
        /// </summary>
        public int DisplayNumber
        {
            get { return Index + 1; }
            set { }
        }
        #endregion

        #region IsSelected
        /// <summary>
        /// The change callback runs the CLR setter again, so a change made through binding also
        /// reaches the owner; the setter's equality check stops the loop after one round.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected",
            typeof(bool), typeof(MailPage), new UIPropertyMetadata(false, (o, e) => (o as MailPage).IsSelected = (bool)e.NewValue));
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set
            {
                if (this.IsSelected != value) SetValue(IsSelectedProperty, value);
                // Selecting a page makes it the owner's SelectedPage; the check against the
                // current page keeps the pager's setter, which sets IsSelected back, from calling
                // in again. Setting false leaves the owner untouched.
                if (value && this.Owner != null && this.Owner.SelectedPage != this) this.Owner.SelectedPage = this;
            }
        }
        #endregion

        #region Mails
        private ObservableCollection<PopMessage> mails = null;
        public ObservableCollection<PopMessage> Mails
        {
            // Created empty on first read, so it is never null unless null is assigned.
            get { if (mails == null) mails = new ObservableCollection<PopMessage>(); return mails; }
            set { mails = value; }
        }
        #endregion

    }

    /// <summary>
    /// Holds all pages, the visible window of them, the selected page and the count of selected
    /// mails, and offers commands that move the window and change selection on the selected page.
    /// </summary>
    public class MailPager : DependencyObject
    {
        #region VisiblePageCount
        /// <summary>
        /// Copy of the dependency property's value, kept in step by the setter below.
        /// </summary>
        private int visiblePageCount = 20;
        /// <summary>
        /// As with the other properties here, the callback routes changes through the CLR setter so
        /// both copies stay equal.
        /// </summary>
        public static readonly DependencyProperty VisiblePageCountProperty = DependencyProperty.Register("VisiblePageCount",
            typeof(int), typeof(MailPager), new UIPropertyMetadata(20, (o, e) => (o as MailPager).VisiblePageCount = (int)e.NewValue));
        public int VisiblePageCount
        {
            get { return (int)GetValue(VisiblePageCountProperty); }
            set
            {
                if (this.VisiblePageCount != value) SetValue(VisiblePageCountProperty, value);
                if (this.visiblePageCount != value)
                {
                    this.visiblePageCount = value;
                }
            }
        }
        #endregion

        #region MailsPerPage
        /// <summary>
        /// Private copy compared with the incoming value, so regrouping runs only on a real change.
        /// </summary>
        private int mailsPerPage = 20;
        public static readonly DependencyProperty MailsPerPageProperty = DependencyProperty.Register("MailsPerPage",
            typeof(int), typeof(MailPager), new UIPropertyMetadata(20, (o, e) => (o as MailPager).MailsPerPage = (int)e.NewValue));
        public int MailsPerPage
        {
            get { return (int)GetValue(MailsPerPageProperty); }
            set
            {
                if (this.MailsPerPage != value) SetValue(MailsPerPageProperty, value);
                if (this.mailsPerPage != value)
                {
                    this.mailsPerPage = value;

                    // Values below 10 are stored but leave the existing pages as they are.
                    if (this.mailsPerPage >= 10)
                    {
                        // The new page list is built apart from AllPages, so the old pages stay
                        // intact while their mails are read.
                        ObservableCollection<MailPage> lcPages = new ObservableCollection<MailPage>();

                        int liCounter = 0;
                        int liPageIndex = 0;

                        var loCurrentPage = new MailPage();
                        lcPages.Add(loCurrentPage);
                        loCurrentPage.Index = liPageIndex++;
                        // These pages have no owner yet, so marking the page selected sends
                        // nothing back to the pager, and SelectedPage is set directly instead.
                        this.SelectedPage = loCurrentPage;
                        loCurrentPage.IsSelected = true;

                        // Mails keep their order across the old pages; with 45 mails and 20 per
                        // page this gives pages of 20, 20 and 5.
                        foreach (var loPage in this.AllPages)
                        {
                            foreach (var loFile in loPage.Mails)
                            {
                                // A page is opened only when another mail arrives for it, so no
                                // empty page follows a full one; with no mails the single empty
                                // first page remains.
                                if (liCounter == this.mailsPerPage)
                                {
                                    loCurrentPage = new MailPage();
                                    loCurrentPage.Index = liPageIndex++;
                                    lcPages.Add(loCurrentPage);

                                    liCounter = 0;
                                }
                                liCounter++;
                                loCurrentPage.Mails.Add(loFile);
                            }
                        }
                        // The new pages get their owner from the AllPages setter. As in SetMails,
                        // -1 then 0 rebuilds the window from the new pages.
                        this.AllPages = lcPages;
                        this.FirstVisiblePageIndex = -1;
                        this.FirstVisiblePageIndex = 0;
                    }
                }
            }
        }
        #endregion

        #region SelectedCount
        public static readonly DependencyProperty SelectedCountProperty = DependencyProperty.Register("SelectedCount",
            typeof(int), typeof(MailPager), new UIPropertyMetadata(0));
        public int SelectedCount
        {
            get { return (int)GetValue(SelectedCountProperty); }
            set { SetValue(SelectedCountProperty, value); }
        }
        #endregion

        #region TotalCount
        public static readonly DependencyProperty TotalCountProperty = DependencyProperty.Register("TotalCount",
            typeof(int), typeof(MailPager), new UIPropertyMetadata(0));
        public int TotalCount
        {
            get { return (int)GetValue(TotalCountProperty); }
            set { SetValue(TotalCountProperty, value); }
        }
        #endregion

        #region VisiblePages
        /// <summary>
        /// Window of pages currently shown, refilled in place by FirstVisiblePageIndex rather than
        /// replaced.
        /// </summary>
        private ObservableCollection<MailPage> visiblePages = null;
        public ObservableCollection<MailPage> VisiblePages
        {
            get { if (visiblePages == null) visiblePages = new ObservableCollection<MailPage>(); return visiblePages; }
            set { visiblePages = value; }
        }
        #endregion

        #region SelectedPage
        /// <summary>
        /// Index into AllPages of the first visible page; -1 means no window.
        /// </summary>
        private int firstVisiblePageIndex = -1;
        private int FirstVisiblePageIndex
        {
            get { return firstVisiblePageIndex; }
            set
            {
                // Equal values are ignored, which is why callers set -1 before 0 to force a
                // rebuild.
                if (this.firstVisiblePageIndex != value)
                {
                    this.firstVisiblePageIndex = value;
                    // Out-of-range values, such as -1 or an index past the last page, only empty
                    // the window.
                    if (this.firstVisiblePageIndex >= 0 && this.firstVisiblePageIndex < this.AllPages.Count)
                    {
                        this.VisiblePages.Clear();
                        // Takes up to VisiblePageCount pages and fewer at the end: with 45 pages,
                        // a count of 20 and a start of 40, pages 40 to 44 are shown.
                        for (int i = 0; i < this.VisiblePageCount && i + this.FirstVisiblePageIndex < this.AllPages.Count; i++)
                            this.VisiblePages.Add(this.AllPages[i + this.FirstVisiblePageIndex]);
                        // Each new window starts with its first page selected.
                        this.SelectedPage = this.VisiblePages[0];
                    }
                    else
                        this.VisiblePages.Clear();
                }
            }
        }
        /// <summary>
        /// The callback runs the setter, so a selection set through binding also marks the page
        /// selected.
        /// </summary>
        public static readonly DependencyProperty SelectedPageProperty = DependencyProperty.Register("SelectedPage",
            typeof(MailPage), typeof(MailPager), new UIPropertyMetadata(null, (o, e) => (o as MailPager).SelectedPage = e.NewValue as MailPage));
        public MailPage SelectedPage
        {
            get { return (MailPage)GetValue(SelectedPageProperty); }
            set
            {
                if (this.SelectedPage != value) SetValue(SelectedPageProperty, value);
                // Marks the page selected; the page's own setter then finds itself already
                // SelectedPage and stops there.
                if (value != null) value.IsSelected = true;
            }
        }
        #endregion

        #region AllPages
        private ObservableCollection<MailPage> allPages = null;
        public ObservableCollection<MailPage> AllPages
        {
            get
            {
                // Created lazily with the change handler attached, so pages added later get this
                // pager as their owner.
                if (this.allPages == null)
                {
                    this.allPages = new ObservableCollection<MailPage>();

                    this.allPagesChangedHandler = this.OnAllPagesChanged;

                    this.allPages.CollectionChanged += this.allPagesChangedHandler;
                }
                return this.allPages;
            }
            set
            {
                if (this.allPages != value)
                {
                    // Detaches the handler from the old collection; if no collection existed, the
                    // handler delegate is created here so it can be attached below.
                    if (this.allPages != null)
                        this.allPages.CollectionChanged -= this.allPagesChangedHandler;
                    else
                        this.allPagesChangedHandler = this.OnAllPagesChanged;

                    this.allPages = value;

                    if (this.allPages != null)
                    {
                        this.allPages.CollectionChanged += this.allPagesChangedHandler;

                        // Pages already in the new collection raise no CollectionChanged, so their
                        // owner is set here.
                        foreach (var page in this.allPages)
                            page.Owner = this;
                    }
                }
            }
        }

        private System.Collections.Specialized.NotifyCollectionChangedEventHandler allPagesChangedHandler = null;
        /// <summary>
        /// Only added pages are handled; removed pages keep their owner reference.
        /// </summary>
        private void OnAllPagesChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                    (item as MailPage).Owner = this;
            }
        }
        #endregion

        #region NextPageCommand
        private System.Windows.Input.ICommand nextPageCommand = null;
        public System.Windows.Input.ICommand NextPageCommand
        {
            // Each read wraps GoToNextPage and CanGoToNextPage in a RelayCommand.
            get { return nextPageCommand ?? new NS.MVVM.RelayCommand(this.GoToNextPage, this.CanGoToNextPage); }
        }
        public void GoToNextPage()
        {
            // Moves by one whole window; with 45 pages and 20 per window the first index goes 0,
            // 20, 40, and from 40 the check fails because 60 is not below 45.
            if (this.FirstVisiblePageIndex + VisiblePageCount < this.AllPages.Count)
                this.FirstVisiblePageIndex = this.FirstVisiblePageIndex + VisiblePageCount;
            else
                this.FirstVisiblePageIndex = this.FirstVisiblePageIndex + this.AllPages.Count;
        }
        public bool CanGoToNextPage()
        {
            return this.FirstVisiblePageIndex + VisiblePageCount < this.AllPages.Count;
        }
        #endregion
        #region PreviousPageCommand
        private System.Windows.Input.ICommand previousPageCommand = null;
        public System.Windows.Input.ICommand PreviousPageCommand
        {
            get { return previousPageCommand ?? new NS.MVVM.RelayCommand(this.GoToPreviousPage, this.CanGoToPreviousPage); }
        }
        public void GoToPreviousPage()
        {
            // Steps back one window, landing on 0 when less than a full window lies before it:
            // from 40 to 20 with a count of 20, and from 5 to 0.
            if (this.FirstVisiblePageIndex >= this.VisiblePageCount)
                this.FirstVisiblePageIndex = this.FirstVisiblePageIndex - VisiblePageCount;
            else
                this.FirstVisiblePageIndex = 0;
        }
        public bool CanGoToPreviousPage()
        {
            // An index of -1 or 0 means no page lies before the window.
            return this.FirstVisiblePageIndex > 0;
        }
        #endregion

        #region SelectAllCommand
        private System.Windows.Input.ICommand selectAllCommand = null;
        public System.Windows.Input.ICommand SelectAllCommand
        {
            get
            {
                return selectAllCommand ??
                        new NS.MVVM.RelayCommand(
                            () =>
                            {
                                // Acts only on the mails of the selected page, not on mails in
                                // other pages.
                                foreach (var loItem in this.SelectedPage.Mails)
                                {
                                    loItem.IsSelected = true;
                                }
                            },
                            () =>
                            {
                                return true;
                            });
            }
        }
        #endregion
        #region DeselectAllCommand
        private System.Windows.Input.ICommand deselectAllCommand = null;
        public System.Windows.Input.ICommand DeselectAllCommand
        {
            get
            {
                return deselectAllCommand ??
                        new NS.MVVM.RelayCommand(
                            () =>
                            {
                                // Clears selection only for the mails of the selected page.
                                foreach (var loItem in this.SelectedPage.Mails)
                                {
                                    loItem.IsSelected = false;
                                }
                            },
                            () =>
                            {
                                return true;
                            });
            }
        }
        #endregion
        #region InvertSelectionCommand
        private System.Windows.Input.ICommand invertSelectionCommand = null;
        public System.Windows.Input.ICommand InvertSelectionCommand
        {
            get
            {
                return invertSelectionCommand ??
                        new NS.MVVM.RelayCommand(
                            () =>
                            {
                                // Flips each mail on the selected page, so selected mails turn off
                                // and the rest turn on.
                                foreach (var loItem in this.SelectedPage.Mails)
                                {
                                    loItem.IsSelected = !loItem.IsSelected;
                                }
                            },
                            () =>
                            {
                                return true;
                            });
            }
        }
        #endregion

        /// <summary>
        /// Replaces all pages with the given mails and then shows the first window.
        /// </summary>
        public void SetMails(IEnumerable<PopMessage> mails)
        {
            // Set to -1 before the pages change, so the final assignment of 0 counts as a change
            // and rebuilds VisiblePages.
            this.FirstVisiblePageIndex = -1;
            this.AllPages.Clear();
            int liCounter = 0;
            int liPageIndex = 0;
            // The first page is added before the loop, so an empty or all-null input still leaves
            // one empty page.
            var loCurrentPage = new MailPage();
            this.AllPages.Add(loCurrentPage);
            loCurrentPage.Index = liPageIndex++;

            // Null entries are dropped and the rest are ordered newest first by Date.
            foreach (var item in from x in mails
                                 where x != null
                                 orderby x.Date descending
                                 select x)
            {
                // Assigned rather than added, so each mail reports selection changes to this pager
                // through a single handler.
                item.SelectionChanged = this.OnMailSelectionChanged;

                // MailsPerPage mails fill a page before the next one opens: 41 mails at 20 per
                // page make pages of 20, 20 and 1.
                if (liCounter == this.MailsPerPage)
                {
                    loCurrentPage = new MailPage();
                    loCurrentPage.Index = liPageIndex++;
                    this.AllPages.Add(loCurrentPage);
                    liCounter = 0;
                }
                liCounter++;
                loCurrentPage.Mails.Add(item);
            }
            this.FirstVisiblePageIndex = 0;
        }

        /// <summary>
        /// Adds or subtracts one per call, so the count stays right only if each change of
        /// IsSelected is reported exactly once.
        /// </summary>
        private void OnMailSelectionChanged(PopMessage mail)
        {
            // IsSelected is read after the change, so true means the mail was just selected.
            if (mail.IsSelected)
                this.SelectedCount = this.SelectedCount + 1;
            else
                this.SelectedCount = this.SelectedCount - 1;
        }
    }
}
