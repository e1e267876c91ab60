/*
 * Wraps a DocumentImage in a WPF DependencyObject so that tree views can bind to its expansion,
 * highlight, activity, hover and action state. Each item carries an Id, an Order and a weakly held
 * parent. LoadFromData fills the wrapped element from a descriptor and registers it in
 * DocumentLoader.ElementsByKey, and LinkSiblings later reads that table to connect elements
 * sharing a key. Reference items wrap an element owned elsewhere and skip loading and linking, and
 * expanding an item populates its element on demand.
 */
using System;
using System.Collections.Generic;

using System.Globalization;
using GarreLix.Code.Globalization;
using GarreLix.Documents.Settings;
using GarreLix.Resources.Shared;
using System.Windows;

namespace GarreLix.Documents.Models
{
    public class ContentItem : DependencyObject
    {
        #region DependencyProperties

        /// <summary>
        /// The change callback pushes the new value through the IsExpanded setter, so bound changes
        /// also trigger population; WPF raises no callback when SetValue stores an unchanged value,
        /// which ends the round trip.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register (
            "IsExpanded",
            typeof (bool),
            typeof (ContentItem),
            new UIPropertyMetadata (
                false
                , new PropertyChangedCallback (
                    (d, e) => (d as ContentItem).IsExpanded = (bool)e.NewValue
                    )
                )
            );

        public static readonly DependencyProperty IsHighlightedProperty = DependencyProperty.Register (
            "IsHighlighted",
            typeof (bool),
            typeof (ContentItem),
            new UIPropertyMetadata (
                false
                )
            );

        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register (
            "IsActive",
            typeof (bool),
            typeof (ContentItem),
            new UIPropertyMetadata (
                false
                )
            );

        /// <summary>
        /// Changes are forwarded to the IsMouseOver setter, which acts on the element's primary
        /// item.
        /// </summary>
        public static readonly DependencyProperty IsMouseOverProperty = DependencyProperty.Register (
            "IsMouseOver",
            typeof (bool),
            typeof (ContentItem),
            new UIPropertyMetadata (
                false, new PropertyChangedCallback (
                    (d, e) => (d as ContentItem).IsMouseOver = (bool)e.NewValue
                    )
                )
            );

        public static readonly DependencyProperty ActionProperty = DependencyProperty.Register (
            "Action",
            typeof (ActionKind),
            typeof (ContentItem),
            new UIPropertyMetadata (
                ActionKind.None
                )
            );

        #endregion DependencyProperties

        #region UI elements fields

        public string Id {
            // A missing id is generated from a new Guid's bytes via ResourceCodec, lowercased and
            // stored, so repeated reads return the same value.
            get {
                if (id == null) {
                    var g = System.Guid.NewGuid ();
                    id = ResourceCodec.BytesToString (g.ToByteArray ()).ToLower ();
                }

                return id;
            }
            set {
                id = value;
            }
        }
        private string id = null;

        #region Element binding action events

        public bool IsReference {
            get {
                return isReference;
            }
            set {
                isReference = value;
            }
        }
        private bool isReference = false;

        public bool IsExpanded {
            get {
                return (bool)GetValue (IsExpandedProperty);
            }
            // Runs on every assignment, true or false: an element with data that is not yet
            // populated is populated, and one without data is only marked populated.
            set {
                SetValue (IsExpandedProperty, value);

                if (!Element.IsPopulated && Element.HasData) {
                    Element.Populate ();
                }
                else if (!Element.HasData) {
                    Element.SetValue (DocumentImage.IsPopulatedProperty, true);
                }

                var s = Parent?.Element.DisplayName;
            }
        }

        public bool IsHighlighted {
            get {
                return (bool)GetValue (IsHighlightedProperty);
            }
            set {
                SetValue (IsHighlightedProperty, value);
            }
        }

        public bool IsActive {
            get {
                return (bool)GetValue (IsActiveProperty);
            }
            set {
                SetValue (IsActiveProperty, value);
            }
        }

        public bool IsMouseOver {
            get {
                return (bool)GetValue (IsMouseOverProperty);
            }
            // Writing does not store a value here; it sets IsActive on the element's primary item,
            // so hovering any wrapper of an element marks the primary one active.
            set {
                Element.PrimaryItem.IsActive = value;
            }
        }

        public ActionKind Action {
            get {
                return (ActionKind)GetValue (ActionProperty);
            }
            set {
                SetValue (ActionProperty, value);
            }
        }

        #endregion Element binding action events

        #region Element properties

        public DocumentImage Element {
            get { return element; }
            // Links the element back to this item through Wrap and makes this item the element's
            // primary one unless it is a reference, so IsReference must be set before Element.
            set {
                element = value;
                element.Wrap = this;
                if (!IsReference)
                    element.PrimaryItem = this;
            }
        }
        private DocumentImage element = null;

        #endregion Element properties

        #region Tree construction

        /// <summary>
        /// A weak reference keeps a child from holding its parent alive; Parent returns null once
        /// the parent is collected or if it was never set.
        /// </summary>
        private WeakReference parentReference = null;

        public DocumentNode2 Parent {
            get {
                return parentReference == null ? null : (parentReference.Target as DocumentNode2);
            }
            set {
                parentReference = new WeakReference (value);
            }
        }

        #endregion Tree construction

        #endregion UI element fields

        #region Members

        /// <summary>
        /// Linear search of the parent's ChildItems by reference; returns -1 when there is no
        /// parent or this item is not among them.
        /// </summary>
        public int IndexInParent {
            get {
                if (Parent != null) {
                    for (int i = 0; i < Parent.ChildItems.Count; i++) {
                        if (Parent.ChildItems[i] == this)
                            return i;
                    }
                }

                return -1;
            }
        }

        public int Order {
            get;
            set;
        }

        public long SortKey {
            get;
            set;
        }

        #endregion Members

        #region Loading

        /// <summary>
        /// Adds every other element registered under the same key to Element.Siblings; reference
        /// items and elements without a key are skipped.
        /// </summary>
        public void LinkSiblings (Dictionary<string, List<DocumentImage>> elementsByKey) {
            if (IsReference)
                return;

            if (!string.IsNullOrEmpty (Element.Key)) {
                List<DocumentImage> list;
                if (elementsByKey.TryGetValue (Element.Key, out list)) {
                    foreach (var sibling in list) {
                        if (sibling != Element)
                            Element.Siblings.Add (sibling);
                    }
                }
            }
        }

        /// <summary>
        /// Copies id, source, key, state, properties, metadata, order and locale from the
        /// descriptor, choosing TypeRoot as the content type space for data nodes and ControlId
        /// otherwise. The element is then appended to the ElementsByKey list for its key.
        /// </summary>
        public void LoadFromData (LocaleContext context, NodeDescriptor data) {
            IsReference = false;
            Id = data.ID;
            Element.Content.TypeSpace = Element.NodeType == ContentKind.Data ? Element.ResourceNames.TypeRoot : Element.ResourceNames.ControlId;
            Element.Source = data.Data;
            Element.Key = data.Data.Key;
            Element.SetValue (DocumentImage.HasDataProperty, true);
            Element.SetValue (DocumentImage.StateProperty, data.Data.State);
            Element.Properties = data.Data.Properties;
            Element.Metadata = data.Data.Metadata;
            Order = data.Order;
            Element.Locale = context;

            List<DocumentImage> list = new List<DocumentImage> ();
            // On a miss a new list is stored under the key, so later items with the same key
            // append to that same list.
            if (!DocumentLoader.ElementsByKey.TryGetValue (Element.Key, out list)) {
                list = new List<DocumentImage> ();
                DocumentLoader.ElementsByKey.Add (Element.Key, list);
            }

            list.Add (Element);
        }

        /// <summary>
        /// IsReference is set first so that assigning Element does not make this item the element's
        /// primary item; the target is not registered by key.
        /// </summary>
        public void LoadReference (NodeDescriptor data) {
            IsReference = true;
            Id = data.ID;
            Element = data.Data.Target as DocumentImage;
            Order = data.Order;
        }

        /// <summary>
        /// Unpopulated elements are skipped.
        /// </summary>
        public void ApplyCulture (CultureInfo culture) {
            if (Element.IsPopulated)
                Element.SetCulture (culture);
        }

        #endregion Loading

        #region UIClass

        /// <summary>
        /// Walks up the ancestors to the nearest Wrapper-kind node and returns null if there is
        /// none. Otherwise it returns that node's section view settings when present, and
        /// DocumentLoader.CurrentSettings.ViewSettings when not. The item's own node is not
        /// checked.
        /// </summary>
        public ViewSettings EffectiveSettings {
            get {
                var n = Parent;
                while (n != null && n.NodeType.Kind != NodeKind.Wrapper) {
                    n = n.Parent;
                }

                if (n == null) {
                    return null;
                }

                var section = n.Element.Properties as SectionSettings;
                if (section != null && section.ViewSettings != null) {
                    return section.ViewSettings;
                }

                return DocumentLoader.CurrentSettings.ViewSettings;
            }
            set {
            }
        }

        #endregion UIClass
    }
}
