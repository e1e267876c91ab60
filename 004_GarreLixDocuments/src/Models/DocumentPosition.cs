/*
 * Records a place in a document tree as a WPF DependencyObject: Path holds the chain of nodes
 * copied from a node's FullPath, and the last entry is the addressed node. A position either
 * points at that node or, when IsContent is set, at one item in its Links, chosen by ContentIndex.
 * Title and Position read through LastNode or Content, so both need a filled Path.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace GarreLix.Documents.Models
{
    /// <summary>
    /// Each member after Generic sets its own single bit, from 1 up to 128.
    /// </summary>
    public enum DocumentFlags { Generic = 0, Flag1 = 1 << 0, Flag2 = 1 << 1, Flag4 = 1 << 2, Flag8 = 1 << 3, Load = 1 << 4, Flag32 = 1 << 5, Flag64 = 1 << 6, Flag128 = 1 << 7 };
    public class DocumentPosition : DependencyObject
    {
        /// <summary>
        /// Leaves Path empty and ContentIndex at -1, so Path must be filled before LastNode, Title
        /// or Position are read.
        /// </summary>
        public DocumentPosition() { }
        /// <summary>
        /// Copies the nodes into this position's own collection, so the node itself is the last
        /// entry.
        /// </summary>
        public DocumentPosition(DocumentNode node)
        {
            foreach (var d in node.FullPath)
                Path.Add(d);
            SetValue(ActionProperty, node.Action);
            IsContent = false;
        }
        /// <summary>
        /// ContentIndex counts the owner's links that come before the first one equal to content;
        /// for Links [a, b, c] and content b, s stops at 1.
        /// </summary>
        public DocumentPosition(ContentItem content)
        {
            foreach (var d in content.Owner.FullPath)
                Path.Add(d);
            SetValue(ActionProperty, content.Action);
            IsContent = true;
            int s = 0;
            foreach (var a in content.Owner.Links)
            {
                if (a == content) { break; }
                ++s;
            }
            ContentIndex = s;
        }
        /// <summary>
        /// Registered as dependency properties so WPF bindings see changes; ContentIndex defaults
        /// to -1 and Level to 1.
        /// </summary>
        public static readonly DependencyProperty ActionProperty = DependencyProperty.Register("Action", typeof(ActionKind), typeof(DocumentPosition), new UIPropertyMetadata(ActionKind.None));
        public static readonly DependencyProperty IsContentProperty = DependencyProperty.Register("IsContent", typeof(bool), typeof(DocumentPosition), new UIPropertyMetadata(false));
        public static readonly DependencyProperty ContentIndexProperty = DependencyProperty.Register("ContentIndex", typeof(int), typeof(DocumentPosition), new UIPropertyMetadata(-1));
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(DocumentPosition), new UIPropertyMetadata(false));
        public static readonly DependencyProperty LevelProperty = DependencyProperty.Register("Level", typeof(int), typeof(DocumentPosition), new UIPropertyMetadata(1));
        /// <summary>
        /// Throws when Path is empty.
        /// </summary>
        public DocumentNode LastNode
        {
            get
            {
                return Path[Path.Count - 1];
            }
        }
        /// <summary>
        /// Returns null for a node position; otherwise indexes the last node's Links with
        /// ContentIndex.
        /// </summary>
        public ContentItem Content
        {
            get
            {
                if (!IsContent)
                    return null;
                else
                    return LastNode.Links[ContentIndex];
            }
        }
        ObservableCollection<DocumentNode> path = null;
        /// <summary>
        /// Created on first read, so a null assignment yields a fresh empty collection on the next
        /// get.
        /// </summary>
        public ObservableCollection<DocumentNode> Path { get { if (path == null) path = new ObservableCollection<DocumentNode>(); return path; } set { path = value; } }
        public ActionKind Action
        {
            get { return (ActionKind)GetValue(ActionProperty); }
            set { SetValue(ActionProperty, value); }
        }
        public bool IsContent
        {
            get { return (bool)GetValue(IsContentProperty); }
            set { SetValue(IsContentProperty, value); }
        }
        public int ContentIndex
        {
            get { return (int)GetValue(ContentIndexProperty); }
            set { SetValue(ContentIndexProperty, value); }
        }
        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }
        public int Level
        {
            get { return (int)GetValue(LevelProperty); }
            set { SetValue(LevelProperty, value); }
        }
        /// <summary>
        /// Uses the content item's Title for a content position, else the last node's DisplayName.
        /// </summary>
        public string Title { get { if (IsContent) return Content.Item.Title; else return LastNode.Item.DisplayName; } set { } }
        /// <summary>
        /// Returns the Revision of the last node, or of its link at ContentIndex for a content
        /// position.
        /// </summary>
        public long Position { get { if (!IsContent) return Path[Path.Count - 1].Revision; else return Path[Path.Count - 1].Links[ContentIndex].Revision; } }
    }
    
    public enum ActionKind { None = 0, First = 1, Second = 2, Third = 3 }
}
