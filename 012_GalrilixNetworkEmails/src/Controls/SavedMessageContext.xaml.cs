/*
 * A WPF user control that shows a folder tree for a MailView data context and accepts dragged
 * messages onto a folder or onto a second drop area. Title and IsGroupExpanded push their values
 * into named XAML elements, and ContentMode decides which dragged messages are accepted. Selecting
 * a folder binds the message list to that folder's ContainingSources and points each item's Folder
 * at it. A drop takes a MessageItem, or builds one from a dragged MailAccount, and adds it to the
 * source object's message collection; a tree drop also files it into the target folder.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;
using System.Xml;

using Galrilix.Network.Emails.ViewModels;
using Galrilix.Network.Emails.Properties;

namespace Galrilix.Network.Emails.Controls
{
	public partial class SavedMessageControl : UserControl
	{
		/// <summary>
		/// The change callback sends NewValue back through the CLR setter, so titleText updates
		/// even when the value comes from a binding or style. Inside the callback GetValue already
		/// returns the new value, so the setter skips SetValue and does not recurse.
		/// </summary>
		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(SavedMessageControl), new UIPropertyMetadata("", delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as SavedMessageControl).Title = (e.NewValue as string);
		}));

		public string Title
		{ 
			get
			{
				return (string)GetValue(TitleProperty);
			}
			set
			{
				if (Title != value)
					SetValue(TitleProperty, value);

				// Runs on every set, including one with an unchanged value, so the text block
				// stays in step with the property.
				titleText.Text = value;
			}
		}

		/// <summary>
		/// Uses the same callback-to-setter pattern as Title, here to keep groupExpander.IsExpanded
		/// in step.
		/// </summary>
		public static readonly DependencyProperty IsGroupExpandedProperty = DependencyProperty.Register("IsGroupExpanded", typeof(bool), typeof(SavedMessageControl), new UIPropertyMetadata(false, delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as SavedMessageControl).IsGroupExpanded = (bool)e.NewValue;
		}));

		public bool IsGroupExpanded
		{ 
			get
			{
				return (bool)GetValue(IsGroupExpandedProperty);
			}
			set
			{
				if (IsGroupExpanded != value)
					SetValue(IsGroupExpandedProperty, value);

				groupExpander.IsExpanded = value;
			}
		}


		/// <summary>
		/// Defaults to MessageDraft. The drag handlers compare it with a dragged item's MessageType
		/// or View.Kind to decide whether the item is accepted.
		/// </summary>
		public static readonly DependencyProperty ContentModeProperty = DependencyProperty.Register("ContentMode", typeof(ComposeMode), typeof(SavedMessageControl), new UIPropertyMetadata(ComposeMode.MessageDraft));

		public ComposeMode ContentMode
		{
			get
			{
				return (ComposeMode)GetValue(ContentModeProperty);
			}
			set
			{
				SetValue(ContentModeProperty, value);
			}
		}

		/// <summary>
		/// Has no change callback, so it is read only when the data context changes. It indexes
		/// ViewOptions, and the value 1 also triggers creation of a default folder.
		/// </summary>
		public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register("SelectedIndex", typeof(int), typeof(SavedMessageControl), new UIPropertyMetadata(0));
		public int SelectedIndex
		{
			get
			{
				return (int)GetValue(SelectedIndexProperty);
			}
			set
			{
				SetValue(SelectedIndexProperty, value);
			}
		}

		private MailAccount SourceAccount
		{
			get
			{ 
				if (DataContext == null || !(DataContext is MailView))
					return null;

				return (DataContext as MailView).SourceNode; 
			}
		}

		/// <summary>
		/// Set by OnFolderSelected and read by OnTreeDoubleClick to find the edit box; cleared once
		/// that box has focus.
		/// </summary>
		private TreeViewItem selectedTreeItem = null;

		/// <summary>
		/// The drag handlers for both the tree and the secondary target are attached in code after
		/// InitializeComponent has created those named elements.
		/// </summary>
		public SavedMessageControl()
		{
			this.InitializeComponent();

			messageTree.AddHandler(UIElement.DragEnterEvent, new DragEventHandler(this.OnTreeDragEnter));
			messageTree.AddHandler(UIElement.DropEvent, new DragEventHandler(this.OnTreeDrop));
			messageTree.AddHandler(UIElement.DragOverEvent, new DragEventHandler(this.OnTreeDragOver));
			messageTree.AddHandler(UIElement.DragLeaveEvent, new DragEventHandler(this.OnTreeDragLeave));

			secondaryDropTarget.AddHandler(UIElement.DragEnterEvent, new DragEventHandler(this.OnSecondaryDragEnter));
			secondaryDropTarget.AddHandler(UIElement.DropEvent, new DragEventHandler(this.OnSecondaryDrop));
			secondaryDropTarget.AddHandler(UIElement.DragOverEvent, new DragEventHandler(this.OnSecondaryDragOver));
			secondaryDropTarget.AddHandler(UIElement.DragLeaveEvent, new DragEventHandler(this.OnSecondaryDragLeave));
		}

		/// <summary>
		/// Acts only when folderPicker has no selection (-1) and the new context is a MailView.
		/// SelectedIndex must be a valid index into ViewOptions. For example, with SelectedIndex 1
		/// and an empty Folders list, one folder with the resource default name is added.
		/// </summary>
		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (folderPicker.SelectedIndex == -1 && e.NewValue is MailView)
			{
				MailView cntext = (e.NewValue as MailView);

				cntext.CurrentView = cntext.ViewOptions[SelectedIndex];

				if (SelectedIndex == 1)
				{
					if (cntext.Folders.Count == 0)
					{
						FolderViewModel h = new FolderViewModel();
						h.Name = Galrilix.Network.Emails.Properties.Resources.DefaultFolderName;

						cntext.Folders.Add(h);
					}
				}
			}
		}

		/// <summary>
		/// Items of the folder that loses selection get their Folder cleared before the new
		/// folder's items are pointed at it. The count i decides visibility: a folder with 0 items
		/// collapses messagesGroup. If the new value is not a FolderViewModel, the binding and
		/// visibility keep their previous state.
		/// </summary>
		private void OnSelectedFolderChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
            if (e.OldValue != null && e.OldValue is FolderViewModel)
			{
                foreach (MessageItem item in (e.OldValue as FolderViewModel).ContainingSources)
				{
					item.Folder = null;
				}
			}

            if (e.NewValue != null && e.NewValue is FolderViewModel)
			{
				int i = 0;

                FolderViewModel head = e.NewValue as FolderViewModel;

                foreach (MessageItem item in head.ContainingSources)
				{
					item.Folder = head;									
					i++;
				}

				// Binds by path on head rather than assigning the collection, so the list follows
				// the ContainingSources property that OnTreeDrop raises a change for.
				Binding b = new Binding("ContainingSources");
				b.Source = head;

                primaryDropTarget.SetBinding(MailDataContextList.ItemsSourceProperty, b);
				messagesGroup.Visibility = i > 0 ? Visibility.Visible : Visibility.Collapsed;
			}
		}
        private void OnFolderExpanded(object sender, RoutedEventArgs e)
		{
		}

        private void OnFolderSelected(object sender, RoutedEventArgs e)
		{
			// OriginalSource is the TreeViewItem that raised Selected, which is the container the
			// double-click handler needs.
			selectedTreeItem = e.OriginalSource as TreeViewItem;	
		}

		/// <summary>
		/// Starts a rename of the selected folder. It looks up PART_Header in the stored item's
		/// template, then txtEdit in that header's content template, and focuses it. After
		/// focusing, it deselects and forgets the tree item. UpdateSelection runs whether or not
		/// the header was found.
		/// </summary>
		private void OnTreeDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (sender is TreeView)
			{
				FolderViewModel head = (sender as TreeView).SelectedItem as FolderViewModel;

				if (head == null)
					return;

				head.IsEditing = true;

				ContentPresenter ctp = selectedTreeItem.Template.FindName("PART_Header", selectedTreeItem) as ContentPresenter;
				
				if (ctp != null)
				{
					TextBox t = ctp.ContentTemplate.FindName("txtEdit", ctp) as TextBox;

					t.Focus();
					selectedTreeItem.IsSelected = false;
					selectedTreeItem = null;
				}

				head.Account.UpdateSelection(head);
			}
		}

		/// <summary>
		/// Editing ends when any TextBox whose DataContext is a folder loses focus, so leaving the
		/// edit box commits the rename state.
		/// </summary>
		private void OnEditBoxLostFocus(object sender, RoutedEventArgs e)
		{ 
			if (e.OriginalSource is TextBox)
			{
				FolderViewModel head = (e.OriginalSource as TextBox).DataContext as FolderViewModel;

				if (head != null)
				{ 
					if (head.IsEditing)
					{
						head.IsEditing = false;
					}
				}
			}
		}

		/// <summary>
		/// Highlights the folder under the pointer. A dragged MessageItem qualifies only when its
		/// MessageType equals ContentMode, while any other data always highlights the folder. For
		/// example, in MessageDraft mode an item of another type sets IsDropTarget to false.
		/// </summary>
		private void OnTreeDragEnter(object sender, DragEventArgs e)
		{
			FrameworkElement f = e.OriginalSource as FrameworkElement;

			if (f == null || !(f.DataContext is FolderViewModel)) return;

			object email = e.Data.GetData(typeof(MessageItem));
		
			if (email is MessageItem)
				(f.DataContext as FolderViewModel).IsDropTarget = (email as MessageItem).MessageType == ContentMode;
			else
				(f.DataContext as FolderViewModel).IsDropTarget = true;
		}

		private void OnTreeDragOver(object sender, DragEventArgs e)
		{ 

		}

		private void OnTreeDragLeave(object sender, DragEventArgs e)
		{
			// Only elements whose DataContext is a folder have their highlight cleared; other
			// elements under the pointer are ignored.
			FrameworkElement f = e.OriginalSource as FrameworkElement;

			if (f == null || !(f.DataContext is FolderViewModel)) return;

			(f.DataContext as FolderViewModel).IsDropTarget = false;
		}

		private void OnTreeDrop(object sender, DragEventArgs e)
		{
			// Marked handled before any check, so the drop does not bubble further even when it is
			// rejected.
			e.Handled = true;

			FrameworkElement source = e.OriginalSource as FrameworkElement;

			if (source == null)
				return;

			FolderViewModel head = source.DataContext as FolderViewModel;

			if (head == null)
				return;
			
            object email = e.Data.GetData(typeof(MessageItem));

            MessageItem dragItem = null;

			if (email is MessageItem)
			{
                dragItem = e.Data.GetData(typeof(MessageItem)) as MessageItem;

                // Unlike DragEnter, acceptance here tests View.Kind rather than MessageType.
                if (!(dragItem.View.Kind == ContentMode))
					return;
			}
			else
			{
                // When the data is not a message, a dragged MailAccount is turned into one.
                // ExportMessageData receives TemplateDocument for a mailbox source or
                // MessageDatabase for an account source, and null for any other source.
                MailView cntext = this.DataContext as MailView;
                email = e.Data.GetData(typeof(MailAccount));

                if (email is MailAccount)
				{
					XmlDocument xdoc = null;

					if (cntext.SourceObject is MailboxViewModel)
						xdoc = (cntext.SourceObject as MailboxViewModel).TemplateDocument;
					else if (cntext.SourceObject is MailAccount)
						xdoc = (cntext.SourceObject as MailAccount).MessageDatabase;

					MailAccount xmail = email as MailAccount;

					dragItem = xmail.ExportMessageData(xdoc);
				}
			}

			if (dragItem != null)
			{
				MailView cntext = this.DataContext as MailView;

				// The Contains check keeps an item that is already listed from being added twice.
				// Mailbox templates are also reset to NewMessage, with RefId and RefPath cleared.
				if (cntext.SourceObject is MailboxViewModel)
				{
					MailboxViewModel gcntext = cntext.SourceObject as MailboxViewModel;

                    if (!gcntext.MessageTemplates.Messages.Contains(dragItem))
                        gcntext.MessageTemplates.Messages.Add(dragItem);

					dragItem.EditMode = MessageEditMode.NewMessage;
					dragItem.RefId = null;
					dragItem.RefPath = null;
				}
				else if (cntext.SourceObject is MailAccount)
				{
					MailAccount xcntext = cntext.SourceObject as MailAccount;

					if (!xcntext.DraftMessage.Messages.Contains(dragItem))
						xcntext.DraftMessage.Messages.Add(dragItem);
				}

				// Filing the item and raising ContainingSources refreshes the bound list.
				// messagesGroup is shown only when the target folder is the one currently
				// selected, because that is the folder the list displays.
				dragItem.AddToFolder(head);
				dragItem.Folder = head;
				head.RaisePropertyChanged("ContainingSources");

				if (messageTree.SelectedItem == head)
					messagesGroup.Visibility = Visibility.Visible;
			}

			// Reached after every drop that resolved a folder, except one rejected because of its
			// kind.
			head.IsDropTarget = false;
		}

		private void OnSecondaryDragEnter(object sender, DragEventArgs e)
		{

		}

		private void OnSecondaryDragOver(object sender, DragEventArgs e)
		{ 

		}

		private void OnSecondaryDragLeave(object sender, DragEventArgs e)
		{ 


		}

		/// <summary>
		/// Follows the same message resolution as OnTreeDrop, but only adds the item to the source
		/// collection. It assigns no folder, resets no edit fields and leaves e.Handled untouched.
		/// CanAcceptDrop gates the whole operation.
		/// </summary>
		private void OnSecondaryDrop(object sender, DragEventArgs e)
		{
			if (!secondaryDropTarget.CanAcceptDrop) 
				return;

			
            object email = e.Data.GetData(typeof(MessageItem));
            MessageItem dragItem = null;

			if (email is MessageItem)
			{
                dragItem = e.Data.GetData(typeof(MessageItem)) as MessageItem;

                if (!(dragItem.View.Kind == ContentMode))
					return;
			}
			else
			{
                MailView cntext = this.DataContext as MailView;
                email = e.Data.GetData(typeof(MailAccount));

                if (email is MailAccount)
				{
					XmlDocument xdoc = null;

					if (cntext.SourceObject is MailboxViewModel)
						xdoc = (cntext.SourceObject as MailboxViewModel).TemplateDocument;
					else if (cntext.SourceObject is MailAccount)
						xdoc = (cntext.SourceObject as MailAccount).MessageDatabase;

					MailAccount xmail = email as MailAccount;

					dragItem = xmail.ExportMessageData(xdoc);
				}
			}

			if (dragItem != null)
			{
				MailView cntext = this.DataContext as MailView;

				if (cntext.SourceObject is MailboxViewModel)
				{
					MailboxViewModel gcntext = cntext.SourceObject as MailboxViewModel;

                    if (!gcntext.MessageTemplates.Messages.Contains(dragItem))
						gcntext.MessageTemplates.Messages.Add(dragItem);
				}
				else if (cntext.SourceObject is MailAccount)
				{
					MailAccount xcntext = cntext.SourceObject as MailAccount;

                    if (!xcntext.DraftMessage.Messages.Contains(dragItem))
						xcntext.DraftMessage.Messages.Add(dragItem);
				}
			}
		}
	}
}
