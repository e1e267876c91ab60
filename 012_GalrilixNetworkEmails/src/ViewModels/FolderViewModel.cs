/*
 * Models a user-defined folder in a tree of folders that belongs to a MailView account: a named
 * node with a stable Id, UI state flags and child folders. A child added to a folder gets that
 * folder as its Parent and inherits its Account, so a whole subtree points back to the same
 * account. A message belongs to a folder when its Folders collection contains that folder, which
 * ContainingSources and FilterSources test. The tree is read from and written to XML as nested
 * folder elements with id and name attributes, and commands add a child folder or remove this
 * folder from its parent or from the account's top-level list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Galrilix.Network.Emails.Properties;
using NS.MVVM;

namespace Galrilix.Network.Emails.ViewModels
{
    public class FolderViewModel : ObservableViewModel
    {
        /// <summary>
        /// A new folder gets a fresh GUID string as its Id, which SaveToXml later uses to match the
        /// folder to its existing XML element.
        /// </summary>
        public FolderViewModel()
        {
            Id = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Used when the Id is already known; the value is stored as given, without checks.
        /// </summary>
        public FolderViewModel(string Id)
        {
            this.Id = Id;
        }

        string id;
        public string Id
        {
            get { return id; }
            private set { id = value; }
        }

        string name = "";
        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    RaisePropertyChanged("Name");
                }
            }
        }

        bool isExpanded = false;
        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                if (isExpanded == value)
                    return;

                isExpanded = value;
                RaisePropertyChanged("IsExpanded");
            }
        }

        bool isSelected = false;
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected == value)
                    return;

                isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        bool isEditing = false;
        public bool IsEditing
        {
            get { return isEditing; }
            set
            {
                if (isEditing == value)
                    return;

                isEditing = value;
                RaisePropertyChanged("IsEditing");
            }
        }

        bool isDropTarget = false;
        /// <summary>True while a matching message is dragged over the folder.</summary>
        public bool IsDropTarget
        {
            get { return isDropTarget; }
            set
            {
                if (isDropTarget == value)
                    return;

                isDropTarget = value;
                RaisePropertyChanged("IsDropTarget");
            }
        }

        bool isCurrent = false;
        public bool IsCurrent
        {
            get { return isCurrent; }
            set
            {
                if (isCurrent == value)
                    return;

                isCurrent = value;
                RaisePropertyChanged("IsCurrent");
            }
        }

        /// <summary>
        /// Account and Parent are held as weak references so a folder does not keep them alive;
        /// their getters return null when null was assigned or once the target is collected.
        /// </summary>
        System.WeakReference accountRef = null;
        public MailView Account
        {
            get { return accountRef == null ? null : accountRef.Target as MailView; }
            set { accountRef = value == null ? null : new System.WeakReference(value); }
        }

        System.WeakReference parentRef = null;
        public FolderViewModel Parent
        {
            get { return parentRef == null ? null : parentRef.Target as FolderViewModel; }
            set { parentRef = value == null ? null : new System.WeakReference(value); }
        }

        /// <summary>
        /// Public field behind Children; it stays null until Children is first read, and that read
        /// also attaches the change handler.
        /// </summary>
        public ObservableCollection<FolderViewModel> ChildItems = null;
        public ObservableCollection<FolderViewModel> Children
        {
            get
            {
                if (ChildItems == null)
                {
                    ChildItems = new ObservableCollection<FolderViewModel>();
                    ChildItems.CollectionChanged += new NotifyCollectionChangedEventHandler(OnChildrenChanged);
                }

                return ChildItems;
            }
        }

        /// <summary>
        /// Only added items are handled: each one gets this folder as Parent and a copy of this
        /// folder's Account as it is at that moment. Removed items keep their old Parent.
        /// </summary>
        void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (FolderViewModel folder in e.NewItems)
                {
                    folder.Parent = this;
                    folder.Account = Account;
                }
            }
        }

        /// <summary>
        /// Filters the account's Messages lazily, so the filter runs again on each enumeration, and
        /// Account must be set before enumerating.
        /// </summary>
        public IEnumerable<MessageItem> ContainingSources
        {
            get
            {
                foreach (MessageItem account in Account.Messages.Where(IsInFolder))
                    yield return account;
            }
        }

        bool IsInFolder(MessageItem d)
        {
            return d.Folders.Contains(this);
        }

        /// <summary>
        /// Uses the same membership test as ContainingSources, but on a sequence the caller
        /// supplies, so an already narrowed list can be limited to this folder.
        /// </summary>
        public IEnumerable<MessageItem> FilterSources(IEnumerable<MessageItem> SourceItems)
        {
            foreach (MessageItem account in SourceItems.Where(IsInFolderFiltered))
                yield return account;
        }

        bool IsInFolderFiltered(MessageItem d)
        {
            return d.Folders.Contains(this);
        }

        /// <summary>
        /// Depth-first search: it checks this folder, then each child subtree in order, and returns
        /// the first match or null.
        /// </summary>
        public FolderViewModel FindById(string id)
        {
            if (Id == id)
                return this;

            FolderViewModel found;
            foreach (FolderViewModel folder in Children)
            {
                found = folder.FindById(id);
                if (found != null)
                    return found;
            }

            return null;
        }

        /// <summary>
        /// Walks all descendants, but not this folder itself, and clears IsCurrent on each one
        /// except the given folder; passing null clears them all.
        /// </summary>
        public void ClearCurrentExcept(FolderViewModel folder)
        {
            foreach (FolderViewModel f in Children)
            {
                if (f != folder && f.IsCurrent)
                    f.IsCurrent = false;
                f.ClearCurrentExcept(folder);
            }
        }

        /// <summary>
        /// Expects id and name attributes on the node, then builds one child for each direct folder
        /// element, in document order.
        /// </summary>
        public void LoadFromXml(System.Xml.XmlNode node)
        {
            System.Xml.XmlAttribute attr = node.Attributes["id"];
            Id = attr.Value;
            attr = node.Attributes["name"];
            Name = attr.Value;

            System.Xml.XmlNodeList nodes = node.SelectNodes("folder");
            FolderViewModel folder;
            foreach (System.Xml.XmlNode childNode in nodes)
            {
                // The child is added before it loads its own XML, so it already has Parent and
                // Account when its own subfolders are added and copy them.
                folder = new FolderViewModel();
                Children.Add(folder);
                folder.LoadFromXml(childNode);
            }
        }

        /// <summary>
        /// Writes this folder's id and name onto the given element and brings its folder children
        /// in line with Children. Child elements with a matching id are updated, missing ones are
        /// created and appended, and those with no matching child folder are removed. The return
        /// value is the updated flag built up by these steps.
        /// </summary>
        public bool SaveToXml(System.Xml.XmlNode parentNode)
        {
            bool updated = false;
            System.Xml.XmlAttribute attr = parentNode.Attributes["id"];
            if (attr == null)
            {
                attr = parentNode.OwnerDocument.CreateAttribute("id");
                parentNode.Attributes.Append(attr);
                updated = true;
            }
            else
                updated = attr.Value != Id;
            attr.Value = Id;

            attr = parentNode.Attributes["name"];
            if (attr == null)
            {
                attr = parentNode.OwnerDocument.CreateAttribute("name");
                parentNode.Attributes.Append(attr);
                updated = true;
            }
            else
                updated = attr.Value != Name;
            attr.Value = Name;

            // Every existing child element starts as a candidate for deletion; matched elements
            // are taken off the list below, so what remains belongs to folders that are no longer
            // present.
            List<System.Xml.XmlNode> nodesToDelete = new List<System.Xml.XmlNode>();
            System.Xml.XmlNodeList nodes = parentNode.SelectNodes("folder");
            System.Xml.XmlNode node;
            foreach (object o in nodes)
            {
                node = (System.Xml.XmlNode)o;
                nodesToDelete.Add(node);
            }

            foreach (FolderViewModel folder in Children)
            {
                // The Id is placed directly into the XPath predicate, so an Id of abc gives
                // folder[@id='abc'] and matches only that exact text.
                node = parentNode.SelectSingleNode("folder[@id='" + folder.Id + "']");
                if (node == null)
                {
                    // The new element is filled by the recursive save, which adds its id, name and
                    // any descendants, before it is appended.
                    node = parentNode.OwnerDocument.CreateElement("folder");
                    folder.SaveToXml(node);
                    parentNode.AppendChild(node);
                    updated = true;
                }
                else
                {
                    // Once updated is true, the child is still saved, but its result no longer
                    // changes the flag.
                    if (!updated)
                        updated = folder.SaveToXml(node);
                    else
                        folder.SaveToXml(node);
                    nodesToDelete.Remove(node);
                }
            }

            foreach (System.Xml.XmlNode node2 in nodesToDelete)
            {
                node = node2;
                parentNode.RemoveChild(node);
                updated = true;
            }

            return updated;
        }

        ICommand addFolderCommand = null;
        public ICommand AddFolderCommand
        {
            get { return addFolderCommand ?? new RelayCommand(AddFolder); }
        }

        /// <summary>
        /// Adds a child named with the resource string, expands this folder if it is collapsed, and
        /// selects the new child.
        /// </summary>
        void AddFolder()
        {
            FolderViewModel f = new FolderViewModel();
            f.Name = Resources.__475799959;
            Children.Add(f);
            if (IsExpanded == false)
                IsExpanded = true;
            f.IsSelected = true;
        }

        ICommand deleteFolderCommand = null;
        public ICommand DeleteFolderCommand
        {
            get { return deleteFolderCommand ?? new RelayCommand(DeleteFolder); }
        }

        /// <summary>
        /// A top-level folder has no Parent, so it is removed from its account's Folders list
        /// instead; this requires Account to be set.
        /// </summary>
        void DeleteFolder()
        {
            if (Parent != null)
                Parent.Children.Remove(this);
            else
                Account.Folders.Remove(this);
        }
    }
}
