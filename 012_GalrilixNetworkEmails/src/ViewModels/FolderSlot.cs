/*
 * Represents one page of a paged message list as a WPF dependency object. Each slot holds its
 * zero-based index, a selection flag and the PopMessage collection shown on that page. Selecting a
 * slot makes it the SelectedPage of its owning PagedViewModel, which it reaches through a weak
 * reference.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace Galrilix.Network.Emails.ViewModels
{
    public class FolderSlot : DependencyObject
    {
        public static readonly DependencyProperty IndexProperty =
			DependencyProperty.Register("Index", typeof(int), typeof(FolderSlot), new UIPropertyMetadata(0));

		public static readonly DependencyProperty IsSelectedProperty =
			DependencyProperty.Register("IsSelected", typeof(bool), typeof(FolderSlot), new UIPropertyMetadata(false, new PropertyChangedCallback((d, e) => { (d as FolderSlot).IsSelected = (bool)e.NewValue; })));

		/// <summary>
		/// Held weakly so a slot does not keep its PagedViewModel alive; the getter returns null
		/// before it is set or once the target is collected.
		/// </summary>
		System.WeakReference parentListRef = null;
        public PagedViewModel ParentList
        {
            get { return parentListRef == null ? null : parentListRef.Target as PagedViewModel; }
            set { parentListRef = new System.WeakReference(value); }
        }

        public int Index
        {
            get { return (int)GetValue(IndexProperty); }
            set { SetValue(IndexProperty, value); }
        }

        public int DisplayIndex
        {
            // One-based index for display: Index 0 shows as 1. The setter ignores its value.
            get { return Index + 1; }
            set { }
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set
            {
                if (IsSelected != value)
                    SetValue(IsSelectedProperty, value);

                if (value == true && ParentList.SelectedPage != this)
                    ParentList.SelectedPage = this;
            }
        }

        ObservableCollection<PopMessage> messages = null;
        public ObservableCollection<PopMessage> Messages
        {
            get
            {
                if (messages == null)
                    messages = new ObservableCollection<PopMessage>();

                return messages;
            }
            set { messages = value; }
        }
    }
}
