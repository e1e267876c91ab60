/*
 * Describes a kind of document node together with a display name. It also classifies nodes by
 * where their NodeKind falls in the enum's order. Clone attaches a template of the same kind to a
 * given DocumentNode, either reusing the node's existing template or making a detached copy.
 * Static factories supply the template lists offered to users: categories and metadata fields are
 * built once and shared, while extra fields are built anew on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Annotations;

namespace GarreLix.Documents.Models
{
    public class NodeTemplate : DependencyObject
    {
        public NodeTemplate()
        {

        }

        public NodeTemplate(NodeKind type, string name)
        {
            Kind = type;
            Name = name;
        }

        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        /// <summary>
        /// Defaults to an empty string when no name is given.
        /// </summary>
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(NodeTemplate), new UIPropertyMetadata(""));


        public static bool IsStructural(DocumentNode2 node)
        {
            return IsStructural(node.Data);
        }

        /// <summary>
        /// Relies on NodeKind's declared order. Kinds from Section up to, but not including,
        /// Authors count as structural.
        /// </summary>
        public static bool IsStructural(DocumentNode node)
        {
            return node.NodeType.Kind >= NodeKind.Section && node.NodeType.Kind < NodeKind.Authors;
        }

        public static bool IsNested(DocumentNode2 node)
        {
            return IsNested(node.Data);
        }

        /// <summary>
        /// Every kind declared at or after LogicSection counts as nested, so this depends on the
        /// enum's order too.
        /// </summary>
        public static bool IsNested(DocumentNode node)
        {
            return node.NodeType.Kind >= NodeKind.LogicSection;
        }


        /// <summary>
        /// Templates made with the parameterless constructor keep this -1 cast until Kind is
        /// assigned.
        /// </summary>
        NodeKind kind = (NodeKind)(-1);
        public NodeKind Kind
        {
            get { return kind; }
            set
            {
                kind = value;
            }
        }

        /// <summary>
        /// A weak reference, so a template does not keep its owning node alive. Owner yields null
        /// if it was never set or the node has been collected.
        /// </summary>
        private System.WeakReference ownerRef = null;
        public DocumentNode Owner
        {
            get
            {
                return ownerRef != null ? ownerRef.Target as DocumentNode : null;
            }
            set
            {
                ownerRef = new WeakReference(value);
            }
        }

        public NodeTemplate Clone(DocumentNode node)
        {
            return Clone(node, false);
        }

        /// <summary>
        /// When createNew is false, the node's existing template of the same Kind is reused. If
        /// none exists, a copy is made, owned by the node and added to its NodeTemplates.
        /// SingleOrDefault throws if the node already holds two templates of that kind. When
        /// createNew is true, a copy is returned that is owned by the node but not added to its
        /// list.
        /// </summary>
        public NodeTemplate Clone(DocumentNode node, bool createNew)
        {
            if (!createNew)
            {
                NodeTemplate template = (from t in node.NodeTemplates
                                            where t.Kind == this.Kind
                                            select t).SingleOrDefault();

                if (template == null)
                {
                    template = new NodeTemplate();
                    template.Name = this.Name;
                    template.Kind = this.Kind;
                    template.Owner = node;
                    node.NodeTemplates.Add(template);
                }
                return template;
            }
            else
            {
                NodeTemplate template = new NodeTemplate();

                template.Name = this.Name;
                template.Kind = this.Kind;
                template.Owner = node;

                return template;
            }
        }

        static ObservableCollection<NodeTemplate> documentCategories = null;
        /// <summary>
        /// Built on first call and cached in a static field, so every caller shares and can change
        /// the same collection. The resource names are read only once.
        /// </summary>
        public static ObservableCollection<NodeTemplate> DocumentCategories()
        {
            if (documentCategories == null)
            {
                documentCategories = new ObservableCollection<NodeTemplate>();
                documentCategories.Add(new NodeTemplate(NodeKind.Category, Properties.Resources.Category));
                documentCategories.Add(new NodeTemplate(NodeKind.Item, Properties.Resources.Article));
                documentCategories.Add(new NodeTemplate(NodeKind.Summary, Properties.Resources.Abstract));
                documentCategories.Add(new NodeTemplate(NodeKind.Section, Properties.Resources.Section));
                documentCategories.Add(new NodeTemplate(NodeKind.LogicSection, Properties.Resources.LogicSection));
                documentCategories.Add(new NodeTemplate(NodeKind.UngroupedLogicSection, Properties.Resources.UngroupedLogicSection));
                documentCategories.Add(new NodeTemplate(NodeKind.CategoryedImageLogicSection, Properties.Resources.IDLogicSection));
                documentCategories.Add(new NodeTemplate(NodeKind.ContentDividedImageLogicSection, Properties.Resources.IDParagraph));

                documentCategories.Add(new NodeTemplate(NodeKind.List, Properties.Resources.List));
                documentCategories.Add(new NodeTemplate(NodeKind.ListItem, Properties.Resources.ListItem));
                documentCategories.Add(new NodeTemplate(NodeKind.Table, Properties.Resources.Table));
                documentCategories.Add(new NodeTemplate(NodeKind.TableColumn, Properties.Resources.TableColumn));
                documentCategories.Add(new NodeTemplate(NodeKind.TableRowGroup, Properties.Resources.TableRowGroup));
                documentCategories.Add(new NodeTemplate(NodeKind.TableRow, Properties.Resources.TableRow));
                documentCategories.Add(new NodeTemplate(NodeKind.TableCell, Properties.Resources.TableCell));
                documentCategories.Add(new NodeTemplate(NodeKind.Span, Properties.Resources.Span));
                documentCategories.Add(new NodeTemplate(NodeKind.OneChar, Properties.Resources.OneChar));
                documentCategories.Add(new NodeTemplate(NodeKind.ParagraphContent, Properties.Resources.ParagraphContent));
                documentCategories.Add(new NodeTemplate(NodeKind.Run, Properties.Resources.Run));

                documentCategories.Add(new NodeTemplate(NodeKind.IDHolder, Properties.Resources.IDHolder));
                documentCategories.Add(new NodeTemplate(NodeKind.Reference, Properties.Resources.Reference));

                documentCategories.Add(new NodeTemplate(NodeKind.Floater, Properties.Resources.Floater));
                documentCategories.Add(new NodeTemplate(NodeKind.Figure, Properties.Resources.Figure));
                documentCategories.Add(new NodeTemplate(NodeKind.InlineUIContainer, Properties.Resources.InlineUIContainer));
                documentCategories.Add(new NodeTemplate(NodeKind.BlockUIContainer, Properties.Resources.BlockUIContainer));
            }
            return documentCategories;
        }

        static ObservableCollection<NodeTemplate> metadataFields = null;

        public static ObservableCollection<NodeTemplate> MetadataFields()
        {
            if (metadataFields == null)
            {
                metadataFields = new ObservableCollection<NodeTemplate>();
                metadataFields.Add(new NodeTemplate(NodeKind.Authors, Properties.Resources.Authors));
                metadataFields.Add(new NodeTemplate(NodeKind.Copyright, Properties.Resources.Copyright));
            }
            return metadataFields;
        }

        /// <summary>
        /// Unlike the cached lists, a fresh collection with a new Footnote template is returned on
        /// every call.
        /// </summary>
        public static ObservableCollection<NodeTemplate> ExtraFields()
        {
            return new ObservableCollection<NodeTemplate>() { new NodeTemplate(NodeKind.Footnote, Properties.Resources.Footnote) };
        }
    }
}
