using System.Collections.Generic;
using System.Globalization;
using System.Windows;

namespace GarreLix.Documents.Models
{
    /// <summary>
    /// A content link of a DocumentNode (DocumentNode.Links), the content-side counterpart of
    /// DocumentNode: it wraps a ContentNode (Item) as DocumentNode wraps a NodeContainer. Reference
    /// links share the ContentNode of the link they point at. The older generation of this class
    /// (Models/ContentItem.cs, with DocumentLoader) stays out of the build.
    /// </summary>
    public class ContentItem : DependencyObject
    {
        public static readonly DependencyProperty IsHighlightedProperty =
            DependencyProperty.Register("IsHighlighted", typeof(bool), typeof(ContentItem), new UIPropertyMetadata(false));

        public static readonly DependencyProperty ActionProperty =
            DependencyProperty.Register("Action", typeof(ActionKind), typeof(ContentItem), new UIPropertyMetadata(ActionKind.None));

        private ContentNode item = null;

        public string Id { get; set; }
        public bool IsReference { get; set; }
        public int Order { get; set; }
        public long Revision { get; set; }

        /// <summary>
        /// The node whose Links hold this item.
        /// </summary>
        public DocumentNode Owner { get; set; }

        /// <summary>
        /// The owner of the original (non-reference) link of the same content.
        /// </summary>
        public DocumentNode FallbackWrap { get { return item != null && item.Owner != null ? item.Owner.Owner : Owner; } }

        public bool IsHighlighted
        {
            get { return (bool)GetValue(IsHighlightedProperty); }
            set { SetValue(IsHighlightedProperty, value); }
        }

        public ActionKind Action
        {
            get { return (ActionKind)GetValue(ActionProperty); }
            set { SetValue(ActionProperty, value); }
        }

        /// <summary>
        /// Wrap always points back to this item; only a non-reference item becomes the node's Owner,
        /// so IsReference must be set before Item.
        /// </summary>
        public ContentNode Item
        {
            get { return item; }
            set
            {
                item = value;
                if (item != null)
                {
                    item.Wrap = this;
                    if (!IsReference)
                        item.Owner = this;
                }
            }
        }

        /// <summary>
        /// First pass of DocumentNode.Load for a stored link that is not a reference: the content
        /// node takes the stored id, properties and settings, reads its text or data, and is
        /// registered under its content id in DocumentStore.SourcesByKey.
        /// </summary>
        public void Load(CultureContext localizer, LinkData data)
        {
            IsReference = false;
            Item.Owner = this;
            Item.Localizer = localizer;
            Item.Properties = data.Data.Properties;
            if (data.Data.Settings != null)
                Item.NodeSettings = data.Data.Settings;
            Item.ContentId = data.Data.ContentId;
            data.Data.ReferencedItem = Item;
            Item.Refresh();

            List<ContentNode> list;
            if (!DocumentStore.SourcesByKey.TryGetValue(Item.ContentId ?? "", out list))
            {
                list = new List<ContentNode>();
                DocumentStore.SourcesByKey.Add(Item.ContentId ?? "", list);
            }
            list.Add(Item);
        }

        /// <summary>
        /// Second pass: a reference link takes the content node its stored entry points at.
        /// </summary>
        public void LoadLinks(LinkData data)
        {
            IsReference = true;
            Id = data.ID;
            Order = data.Order;
            Item = data.Data.ReferencedItem as ContentNode;
        }

        public void Localize(CultureInfo culture)
        {
            Item.ChangeCulture(culture);
        }

        /// <summary>
        /// Every other content node with the same content id becomes a linked node.
        /// </summary>
        public void ResolveReferences(Dictionary<string, List<ContentNode>> table)
        {
            if (IsReference || string.IsNullOrEmpty(Item.ContentId))
                return;
            List<ContentNode> nodes;
            if (table.TryGetValue(Item.ContentId, out nodes))
            {
                foreach (ContentNode n in nodes)
                {
                    if (n != Item && !Item.LinkedNodes.Contains(n))
                        Item.LinkedNodes.Add(n);
                }
            }
        }
    }
}
