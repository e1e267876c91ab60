/*
 * View model for one mail view. It holds a compose mode, a chosen layout, a collection of
 * top-level folders and a collection of messages, and reads and writes them through one XML
 * element. Change handlers on the collections link each added child back to this view: messages
 * get their owning view and folders their Account. LoadFromXml rebuilds the folders before the
 * messages because each message's folder references are resolved by id against the loaded folders.
 * SaveToXml updates the existing XML in place and reports whether anything differed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Galrilix.Network.Emails.ViewModels
{
    public class MailView : ObservableViewModel
    {
        /// <summary>
        /// Held weakly so this view does not keep the source object alive; the getter yields null
        /// once the target has been collected.
        /// </summary>
        private System.WeakReference sourceObjectRef = null;

        public MailView() { }

        public MailView(ComposeMode type)
        {
            kind = type;
        }

        public object SourceObject
        {
            get { return sourceObjectRef == null ? null : sourceObjectRef.Target; }
            set { sourceObjectRef = value == null ? null : new System.WeakReference(value); }
        }

        /// <summary>
        /// Held weakly like the source object; the getter also returns null when the target is not
        /// a MailAccount.
        /// </summary>
        private System.WeakReference sourceNodeRef = null;
        public MailAccount SourceNode
        {
            get { return sourceNodeRef == null ? null : sourceNodeRef.Target as MailAccount; }
            set { sourceNodeRef = value == null ? null : new System.WeakReference(value);  }
        }

        /// <summary>
        /// Compose mode written onto every message added to Messages, and persisted as the type
        /// attribute.
        /// </summary>
        private ComposeMode kind;
        public ComposeMode Kind
        {
            get { return kind; }
            set
            {
                if (kind != value)
                {
                    kind = value;
                    RaisePropertyChanged("Kind");
                }
            }
        }

        /// <summary>
        /// SaveToXml finds this value's index in ViewOptions by reference, so a value not taken
        /// from that array matches no entry.
        /// </summary>
        private ViewOption currentView = null;
        public ViewOption CurrentView
        {
            get { return currentView; }
            set { if (currentView != value) { currentView = value; RaisePropertyChanged("CurrentView"); } }
        }

        private ViewOption[] viewOptions = null;
        public ViewOption[] ViewOptions 
        {
            get
            {
                // Built once and cached, so every read returns the same three instances;
                // LoadFromXml's index lookup and SaveToXml's reference matching both depend on
                // this order and identity.
                if (viewOptions == null)
                {
                    viewOptions = new ViewOption[]
                    {
                        new ViewOption(Galrilix.Network.Emails.Properties.Resources.ViewTypeDataBase, ViewLayout.FlatListView),
                        new ViewOption(Galrilix.Network.Emails.Properties.Resources.ViewTypeGroupByFolder, ViewLayout.CategorizedView),
                        new ViewOption(Galrilix.Network.Emails.Properties.Resources.ViewTypeBreakDownByFolder, ViewLayout.CombinedView)
                    };
                }
                return viewOptions;
            }
        }

        /// <summary>
        /// Backing store exposed as a public field; the change handler is attached only when the
        /// Folders getter creates the collection.
        /// </summary>
        public ObservableCollection<FolderViewModel> FolderStore = null;
        public ObservableCollection<FolderViewModel> Folders
        {
            get
            {
                if (FolderStore == null)
                {
                    FolderStore = new ObservableCollection<FolderViewModel>();
                    FolderStore.CollectionChanged += new NotifyCollectionChangedEventHandler(OnFoldersChanged);
                }
                return FolderStore;
            }
        }

        /// <summary>
        /// Only additions are handled: each new folder gets this view as its Account, while removed
        /// folders keep theirs.
        /// </summary>
        void OnFoldersChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if(e.NewItems != null)
            {
                foreach (FolderViewModel folder in e.NewItems) folder.Account = this;
            }
        }

        private ObservableCollection<MessageItem> messages = null;
        public ObservableCollection<MessageItem> Messages
        {
            get
            {
                if (messages == null)
                {
                    messages = new ObservableCollection<MessageItem>();
                    messages.CollectionChanged += new NotifyCollectionChangedEventHandler(OnMessagesChanged);
                }
                return messages;
            }
        }

        /// <summary>
        /// Each added message gets this view and this view's Kind as its MessageType, replacing any
        /// type it already carried.
        /// </summary>
        void OnMessagesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (MessageItem message in e.NewItems)
                {
                    message.View = this;
                    message.MessageType = Kind;
                }
            }
        }

        /// <summary>
        /// Calls FindById on each top-level folder in collection order and returns the first
        /// non-null result, or null when nothing matches or Folders is empty.
        /// </summary>
        public FolderViewModel FindFolderById(string id)
        {
            FolderViewModel found;
            foreach (FolderViewModel folder in Folders)
            {
                found = folder.FindById(id);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// Does nothing unless the given folder is current; otherwise it clears IsCurrent on every
        /// other top-level folder and has each of them run ClearCurrentExcept with the given
        /// folder.
        /// </summary>
        public void UpdateSelection(FolderViewModel folder)
        {
            if (!folder.IsCurrent) return;
            foreach (FolderViewModel other in Folders)
            {
                if (other != folder && other.IsCurrent)
                    other.IsCurrent = false;
                other.ClearCurrentExcept(folder);
            }
        }

        private ICommand addFolderCommand = null;
        public ICommand AddFolderCommand
        {
            get
            {
                return addFolderCommand ?? new NS.MVVM.RelayCommand(new Action(AddFolder));
            }
        }

        /// <summary>
        /// Appends a folder with the default name; OnFoldersChanged then assigns this view as its
        /// Account.
        /// </summary>
        private void AddFolder()
        {
            FolderViewModel folder = new FolderViewModel();
            folder.Name = Galrilix.Network.Emails.Properties.Resources.NewFolderDefaultText;
            Folders.Add(folder);
        }

        /// <summary>
        /// Expects type and view_idx attributes; reading Value on a missing one throws.
        /// </summary>
        public void LoadFromXml(XmlNode viewNode)
        {
            XmlAttribute attr = viewNode.Attributes["type"];
            // Enum.Parse throws when the text names no ComposeMode member.
            Kind = (ComposeMode)Enum.Parse(typeof(ComposeMode), attr.Value);

            attr = viewNode.Attributes["view_idx"];
            int index;
            // -1 or unparsable text leaves CurrentView as it was; for example "2" selects the
            // third option, CombinedView, and an index outside 0..2 throws.
            if (int.TryParse(attr.Value, out index) && index != -1)
                CurrentView = ViewOptions[index];

            XmlNodeList lstFlds = viewNode.SelectNodes("folders/folder");
            // Clear raises a reset with no NewItems, so the handler changes nothing.
            Folders.Clear();
            FolderViewModel folder;
            foreach (XmlNode nd in lstFlds)
            {
                folder = new FolderViewModel();
                // Added before loading, so the handler has already set Account while the folder
                // reads its node.
                Folders.Add(folder);
                folder.LoadFromXml(nd);
            }

            Messages.Clear();
            XmlNodeList dataNodes = viewNode.SelectNodes("data_table/data");
            MessageItem message;
            XmlNodeList refNodes;
            foreach (XmlNode nd in dataNodes)
            {
                message = new MessageItem();
                // Set before LoadFromXml, because loading reads View.SourceObject to decide
                // whether to load refId and ref_path.
                message.View = this;
                message.LoadFromXml(nd);
                // Adding runs OnMessagesChanged, which replaces the MessageType just read from XML
                // with this view's Kind.
                Messages.Add(message);

                refNodes = nd.SelectNodes("folders/ref");
                foreach (XmlNode refNode in refNodes)
                {
                    attr = refNode.Attributes["refId"];
                    // A ref whose id matches no loaded folder is skipped.
                    folder = FindFolderById(attr.Value);
                    if (folder != null) message.AddToFolder(folder);
                }
            }
        }

        /// <summary>
        /// Creates any missing attributes and elements and updates the rest in place. Returns true
        /// when any attribute, folder, message or ref was added, removed or altered.
        /// </summary>
        public bool SaveToXml(XmlNode viewNode)
        {
            bool changed = false;

            // type is written when missing and updated when Kind has changed.
            XmlAttribute attr = viewNode.Attributes["type"];
            if (attr == null)
            {
                attr = viewNode.OwnerDocument.CreateAttribute("type");
                attr.Value = Kind.ToString();
                viewNode.Attributes.Append(attr);
                changed = true;
            }
            else if (attr.Value != Kind.ToString())
            {
                attr.Value = Kind.ToString();
                changed = true;
            }

            // A new attribute gets the index of CurrentView, or -1 when nothing matches. An
            // existing one is rewritten only when CurrentView matches an entry, so a null
            // CurrentView leaves the stored index untouched.
            attr = viewNode.Attributes["view_idx"];
            int i;
            if (attr == null)
            {
                attr = viewNode.OwnerDocument.CreateAttribute("view_idx");
                attr.Value = "-1";
                for (i = 0; i < ViewOptions.Length; i++)
                {
                    if (CurrentView == ViewOptions[i])
                    {
                        attr.Value = i.ToString();
                        break;
                    }
                }

                changed = true;
                viewNode.Attributes.Append(attr);
            }
            else
            {
                for (i = 0; i < ViewOptions.Length; i++)
                {
                    if (CurrentView == ViewOptions[i])
                    {
                        if (attr.Value != i.ToString())
                        {
                            attr.Value = i.ToString();
                            changed = true;
                        }
                        break;
                    }
                }
            }

            XmlNode itemNode;

            #region folders
            XmlNode foldersNode = viewNode.SelectSingleNode("folders");
            // With no folders element, every folder is written fresh and the result counts as
            // changed, even when Folders is empty.
            if (foldersNode == null)
            {
                foldersNode = viewNode.OwnerDocument.CreateElement("folders");
                viewNode.AppendChild(foldersNode);

                FolderViewModel folder;
                foreach (FolderViewModel fld in Folders)
                {
                    folder = fld;
                    itemNode = viewNode.OwnerDocument.CreateElement("folder");
                    folder.SaveToXml(itemNode);
                    foldersNode.AppendChild(itemNode);
                }

                changed = true;
            }
            else
            {
                //remove entries that are no longer in the collection
                List<XmlNode> staleNodes = new List<XmlNode>();
                // All existing folder nodes start out stale; each one matched by id below is taken
                // off the list, and whatever remains is deleted afterwards.
                XmlNodeList folderNodes = foldersNode.SelectNodes("folder");
                foreach(XmlNode existing in folderNodes)
                {
                    itemNode = existing;
                    staleNodes.Add(itemNode);
                }
                folderNodes = null;

                FolderViewModel folder;
                foreach (FolderViewModel fld in Folders)
                {
                    folder = fld;
                    // Matches the folder element whose id attribute equals folder.Id.
                    itemNode = foldersNode.SelectSingleNode(@"folder[@id='" + folder.Id + "']");
                    if (itemNode == null)
                    {
                        itemNode = viewNode.OwnerDocument.CreateElement("folder");
                        foldersNode.AppendChild(itemNode);
                        folder.SaveToXml(itemNode);
                        changed = true;
                    }
                    else
                    {
                        // The call runs on both paths so the node is always written; folding it
                        // into a short-circuit || would skip it once changed is already true.
                        if (!changed) changed = folder.SaveToXml(itemNode);
                        else folder.SaveToXml(itemNode);
                        staleNodes.Remove(itemNode);
                    }
                }

                foreach (XmlNode staleNode in staleNodes)
                {
                    itemNode = staleNode;
                    foldersNode.RemoveChild(itemNode);
                    changed = true;
                }
            }


            #endregion

            #region messages
            XmlNode dataTable = viewNode.SelectSingleNode("data_table");
            if (dataTable == null)
            {
                dataTable = viewNode.OwnerDocument.CreateElement("data_table");
                viewNode.AppendChild(dataTable);

                XmlNode dataNode;
                foreach (MessageItem message in Messages)
                {
                    dataNode = viewNode.OwnerDocument.CreateElement("data");
                    message.SaveToXml(dataNode);

                    XmlNode refsNode;
                    // The folders element becomes the first child, ahead of anything
                    // MessageItem.SaveToXml added. It receives one ref per folder, with refId set
                    // to that folder's Id.
                    if (dataNode.ChildNodes.Count == 0)
                        dataNode.AppendChild(refsNode = viewNode.OwnerDocument.CreateElement("folders"));
                    else dataNode.InsertBefore(refsNode = viewNode.OwnerDocument.CreateElement("folders"), dataNode.FirstChild);

                    dataTable.AppendChild(dataNode);

                    foreach(var fld in message.Folders)
                    {
                        var xmlRef = viewNode.OwnerDocument.CreateElement("ref");
                        refsNode.AppendChild(xmlRef);

                        attr = viewNode.OwnerDocument.CreateAttribute("refId");
                        attr.Value = fld.Id;
                        xmlRef.Attributes.Append(attr);
                    }
                }

                changed = true;
            }
            else
            {
                //remove entries that are no longer in the collection
                List<XmlNode> staleNodes = new List<XmlNode>();
                // The same stale-list approach as for folders: data nodes not matched by a message
                // id are removed after the loop.
                XmlNodeList dataNodes = dataTable.SelectNodes("data");
                foreach (XmlNode existing in dataNodes)
                {
                    itemNode = existing;
                    staleNodes.Add(itemNode);
                }
                dataNodes = null;

                XmlNode refsNode, refNode;
                foreach (MessageItem message in Messages)
                {
                    itemNode = dataTable.SelectSingleNode(@"data[@id='" + message.Id + "']");

                    // A new data node is appended first and then filled by MessageItem.SaveToXml.
                    if (itemNode == null)
                    {
                        itemNode = viewNode.OwnerDocument.CreateElement("data");
                        dataTable.AppendChild(itemNode);
                        message.SaveToXml(itemNode);
                    }
                    else
                    {
                        // As with folders, SaveToXml runs whether or not changed is already true.
                        if (!changed) changed = message.SaveToXml(itemNode);
                        else message.SaveToXml(itemNode);
                        staleNodes.Remove(itemNode);
                    }

                    refsNode = itemNode.SelectSingleNode("folders");
                    // A missing folders element is placed first to keep refs ahead of the message
                    // content, the same layout used when the table is new.
                    if (refsNode == null)
                    {
                        refsNode = viewNode.OwnerDocument.CreateElement("folders");
                        if (itemNode.ChildNodes.Count == 0) itemNode.AppendChild(refsNode);
                        else itemNode.InsertBefore(refsNode, itemNode.FirstChild);
                        changed = true;
                    }

                    //remove refs no longer in the collection
                    List<XmlNode> staleRefs = new List<XmlNode>();
                    // Each message's existing refs start out stale; refs matching a current
                    // folder's Id are kept and the rest are removed. For example, stored refs A
                    // and B with Folders {B, C}: B is kept, C is appended, A is removed, and
                    // changed becomes true.
                    XmlNodeList refNodes = refsNode.SelectNodes("ref");
                    foreach (XmlNode existingRef in refNodes)
                    {
                        refNode = existingRef;
                        staleRefs.Add(refNode);
                    }

                    foreach (FolderViewModel fld in message.Folders)
                    {
                        refNode = refsNode.SelectSingleNode("ref[@refId='" + fld.Id + "']");
                        if (refNode == null)
                        {
                            var xmlRef = viewNode.OwnerDocument.CreateElement("ref");
                            refsNode.AppendChild(xmlRef);

                            attr = viewNode.OwnerDocument.CreateAttribute("refId");
                            attr.Value = fld.Id;
                            xmlRef.Attributes.Append(attr);

                            changed = true;
                        }
                        else staleRefs.Remove(refNode);
                    }

                    foreach (XmlNode staleRef in staleRefs)
                    {
                        refNode = staleRef;
                        refsNode.RemoveChild(refNode);
                        changed = true;
                    }

                }

                // Data nodes whose id matched no message in Messages are dropped.
                foreach (XmlNode staleNode in staleNodes)
                {
                    itemNode = staleNode;
                    dataTable.RemoveChild(itemNode);
                    changed = true;
                }
            }
            #endregion

            return changed;
        }
    }
}
