/*
 * Walks up a DocumentNode tree and gathers style objects from the Definition.Properties of
 * ancestors, casting the properties to the settings type expected at each level.
 * CollectPropertyPairs and CollectSiblingSettings read fixed levels above the node.
 * CollectNodeSettings reads a row, an optional TBODY, a matching COLUMNS child and the level
 * above, and reports the next container. CollectSettingsRecursive chains these climbs by node
 * kind, jumping between cases with goto until it reaches the top or an unhandled kind, and reports
 * where it stopped.
 */
using GarreLix.Documents.Models;
using GarreLix.Documents.Settings;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
namespace GarreLix.Documents.Generators
{
    public class ContentNodeResolver
    {
        /// <summary>
        /// Maps each non-null PairKey to its PairValue, taking the parent's ListSettings first and
        /// then the grandparent's ParagraphSettings. Both ancestors must exist, and the same
        /// PairKey at both levels makes Dictionary.Add throw.
        /// </summary>
        protected Dictionary<PropertyKey, PropertyKey> CollectPropertyPairs(DocumentNode node)
        {
            Dictionary<PropertyKey, PropertyKey> pairs = new Dictionary<PropertyKey, PropertyKey>();
            DocumentNode current = node.Parent;
            if (current.Definition.Properties != null)
            {
                ListSettings listSettings = current.Definition.Properties as ListSettings;
                if (listSettings.PairKey != null) pairs.Add(listSettings.PairKey, listSettings.PairValue);
            }
            current = current.Parent;
            if (current.Definition.Properties != null)
            {
                ParagraphSettings paragraphSettings = current.Definition.Properties as ParagraphSettings;
                if (paragraphSettings.PairKey != null) pairs.Add(paragraphSettings.PairKey, paragraphSettings.PairValue);
            }
            return pairs;
        }
        /// <summary>
        /// Returns EntryStyle objects nearest first: the parent's, the grandparent's, then the
        /// matching COLUMNS child of the great-grandparent, then the great-grandparent's own. The
        /// node's position among its parent's children picks the COLUMNS node, so the third child
        /// uses the third COLUMNS node.
        /// </summary>
        protected List<ListEntryProperties> CollectSiblingSettings(DocumentNode node)
        {
            List<ListEntryProperties> result = new List<ListEntryProperties>();
            DocumentNode current = node.Parent;
            int index = -1;
            for (int i = 0; i < current.Children.Count; i++)
            {
                if (current.Children[i] == node)
                {
                    index = i;
                    break;
                }
            }
            if (current.Definition.Properties != null)
            {
                PropertyKey keyProps = current.Definition.Properties as PropertyKey;
                if (keyProps.EntryStyle != null) result.Add(keyProps.EntryStyle);
            }
            current = current.Parent;
            if (current.Definition.Properties != null)
            {
                ListSettings listSettings = current.Definition.Properties as ListSettings;
                if (listSettings.EntryStyle != null) result.Add(listSettings.EntryStyle);
            }
            current = current.Parent;
            DocumentNode[] columns = current.Children.Where(child => child.NodeType.Kind == NodeKind2.COLUMNS).ToArray();
            if (columns != null && columns.Length > index)
            {
                if (columns[index].Definition.Properties != null && (columns[index].Definition.Properties as ListItemSettings).EntryStyle != null) result.Add((columns[index].Definition.Properties as ListItemSettings).EntryStyle);
            }
            if (current.Definition.Properties != null && (current.Definition.Properties as ParagraphSettings).EntryStyle != null) result.Add((current.Definition.Properties as ParagraphSettings).EntryStyle);
            return result;
        }
        protected List<BlockProperties> CollectNodeSettings(DocumentNode node, out DocumentNode container)
        {
            List<BlockProperties> result = new List<BlockProperties>();
            // For a COL the climb starts at its parent. Otherwise current is the node itself,
            // which is not among its own children, so index stays -1 and the COLUMNS lookup below
            // is skipped.
            DocumentNode current = (node.NodeType.Kind == NodeKind2.COL ? node.Parent : node);
            int index = -1;
            for (int i = 0; i < current.Children.Count; i++)
            {
                if (current.Children[i] == node)
                {
                    index = i;
                    break;
                }
            }
            if (current.Definition.Properties != null)
            {
                PropertyKey keyProps = current.Definition.Properties as PropertyKey;
                if (keyProps.BlockStyle != null) result.Add(keyProps.BlockStyle);
            }
            // The TBODY level is optional: its ListSettings style is added only when the row's
            // parent is a TBODY, and the climb then continues from it.
            if (current.Parent.NodeType.Kind == NodeKind2.TBODY)
            {
                current = current.Parent;
                if (current.Definition.Properties != null)
                {
                    ListSettings listSettings = current.Definition.Properties as ListSettings;
                    if (listSettings.BlockStyle != null) result.Add(listSettings.BlockStyle);
                }
            }
            current = current.Parent;
            DocumentNode[] columns = current.Children.Where(child => child.NodeType.Kind == NodeKind2.COLUMNS).ToArray();
            // For example, a COL at position 1, under a level with three COLUMNS children, picks
            // columns[1].
            if (columns != null && index >= 0 && columns.Length > index)
            {
                if (columns[index].Definition.Properties != null && (columns[index].Definition.Properties as ListItemSettings).BlockStyle != null) result.Add((columns[index].Definition.Properties as ListItemSettings).BlockStyle);
            }
            if (current.Definition.Properties != null && (current.Definition.Properties as ParagraphSettings).BlockStyle != null) result.Add((current.Definition.Properties as ParagraphSettings).BlockStyle);
            // The container is the node above the last level read; CollectSettingsRecursive
            // continues from it, and it is null at the top of the tree.
            container = current.Parent;
            return result;
        }
        /// <summary>
        /// Appends styles to collected from the starting node outward and sets last to the node
        /// where the walk stopped. Each case consumes a run of one kind and then dispatches on the
        /// next ancestor's Definition kind; a kind with no matching branch ends the walk at that
        /// node.
        /// </summary>
        protected void CollectSettingsRecursive(DocumentNode node, List<BlockProperties> collected, out DocumentNode last)
        {
            DocumentNode current = node;
            switch (current.NodeType.Kind)
            {
                case NodeKind2.TCELL:
                case NodeKind2.COL:
                    while (true)
                    {
                        // This call returns the current level's styles and overwrites current with
                        // the container to inspect next.
                        List<BlockProperties> blockStyles = CollectNodeSettings(current, out current);
                        collected.AddRange(blockStyles);
                        if (current != null)
                        {
                            // A TCELL container is handled by a nested climb (the cell's own
                            // styles and those above it, as for a COL), and the walk then continues
                            // from wherever that climb stopped, which is null at the top.
                            if (current.Definition.NodeType.Kind == NodeKind2.TCELL) CollectSettingsRecursive(current, collected, out current);
                            if (current == null) break;
                            if (current.Definition.NodeType.Kind == NodeKind2.BRACKET || current.Definition.NodeType.Kind == NodeKind2.MTB) goto case NodeKind2.BRACKET;
                            if (current.Definition.NodeType.Kind == NodeKind2.MTEXT) goto case NodeKind2.MTEXT;
                            if (current.Definition.NodeType.Kind == NodeKind2.ILIST) goto case NodeKind2.ILIST;
                            // A COL container repeats the loop directly; any other kind ends the
                            // walk with current as last.
                            if (current.Definition.NodeType.Kind == NodeKind2.COL) continue;
                        }
                        break;
                    }
                    break;
                case NodeKind2.ILIST:
                    while (true)
                    {
                        // Each pass adds the ItemBlockStyle of the ILIST's parent, read as
                        // ReferenceSettings, and then moves to that parent's parent, so the
                        // ILIST's own properties are never read.
                        DocumentNode block = current.Parent;
                        if (block.Definition.Properties != null && (block.Definition.Properties as ReferenceSettings).ItemBlockStyle != null) collected.Add((block.Definition.Properties as ReferenceSettings).ItemBlockStyle);
                        current = block;
                        current = current.Parent;
                        if (current != null)
                        {
                            if (current.Definition.NodeType.Kind == NodeKind2.TCELL) CollectSettingsRecursive(current, collected, out current);
                            if (current == null) break;
                            if (current.Definition.NodeType.Kind == NodeKind2.BRACKET || current.NodeType.Kind == NodeKind2.MTB) goto case NodeKind2.BRACKET;
                            if (current.Definition.NodeType.Kind == NodeKind2.MTEXT) goto case NodeKind2.MTEXT;
                            // An ILIST found two levels up repeats this loop, while a COL
                            // re-enters the row and column climb.
                            if (current.Definition.NodeType.Kind == NodeKind2.ILIST) continue;
                            if (current.Definition.NodeType.Kind == NodeKind2.COL) goto case NodeKind2.COL;
                        }
                        break;
                    }
                    break;
                case NodeKind2.BRACKET:
                case NodeKind2.MTB:
                    {
                        DocumentNode ancestor = current;
                        // Consumes each consecutive BRACKET or MTB ancestor. BRACKET properties
                        // are read as LinkSettings; MTB properties are read through
                        // FieldProperties and cast to LinkSettings. The loop ends at the first
                        // node of another kind, or at null.
                        for (; ancestor != null && (ancestor.NodeType.Kind == NodeKind2.BRACKET || ancestor.NodeType.Kind == NodeKind2.MTB); ancestor = ancestor.Parent)
                        {
                            if (ancestor.NodeType.Kind == NodeKind2.BRACKET)
                            {
                                if (ancestor.Definition.Properties != null && (ancestor.Definition.Properties as LinkSettings).LinkBlockStyle != null) collected.Add((ancestor.Definition.Properties as LinkSettings).LinkBlockStyle);
                            }
                            else
                            {
                                if (ancestor.Definition.Properties != null && ((LinkSettings)(ancestor.Definition.Properties as FieldProperties)).LinkBlockStyle != null) collected.Add(((LinkSettings)(ancestor.Definition.Properties as FieldProperties)).LinkBlockStyle);
                            }
                        }
                        current = ancestor;
                        if (current != null)
                        {
                            // From the first ancestor that is not a bracket, only MTEXT, COL or
                            // ILIST continue the walk.
                            if (current.Definition.NodeType.Kind == NodeKind2.MTEXT) goto case NodeKind2.MTEXT;
                            if (current.Definition.NodeType.Kind == NodeKind2.COL) goto case NodeKind2.COL;
                            if (current.Definition.NodeType.Kind == NodeKind2.ILIST) goto case NodeKind2.ILIST;
                        }
                        break;
                    }
                case NodeKind2.MTEXT:
                    {
                        DocumentNode ancestor = current;
                        // Collects a LinkBlockStyle from each consecutive MTEXT ancestor; only a
                        // SCHEMA node at the end of the run continues the walk.
                        for (; ancestor.NodeType.Kind == NodeKind2.MTEXT; ancestor = ancestor.Parent)
                        {
                            if (ancestor.Definition.Properties != null && ((LinkSettings)(ancestor.Definition.Properties as LinkListSettings)).LinkBlockStyle != null) collected.Add(((LinkSettings)(ancestor.Definition.Properties as LinkListSettings)).LinkBlockStyle);
                        }
                        current = ancestor;
                        if (ancestor != null)
                        {
                            if (ancestor.NodeType.Kind == NodeKind2.SCHEMA)
                            {
                                goto case NodeKind2.SCHEMA;
                            }
                        }
                        break;
                    }
                case NodeKind2.SCHEMA:
                    {
                        DocumentNode ancestor = current;
                        // Final step: adds the source link's style and then the target link's,
                        // each only when that link and its style exist. The walk stops at the
                        // SCHEMA node itself.
                        if (ancestor.Definition.Properties != null && (ancestor.Definition.Properties as ImageSettings).SourceLink != null && (ancestor.Definition.Properties as ImageSettings).SourceLink.LinkBlockStyle != null) collected.Add((ancestor.Definition.Properties as ImageSettings).SourceLink.LinkBlockStyle);
                        if (ancestor.Definition.Properties != null && (ancestor.Definition.Properties as ImageSettings).TargetLink != null && ((LinkSettings)(ancestor.Definition.Properties as ImageSettings).TargetLink).LinkBlockStyle != null) collected.Add(((LinkSettings)(ancestor.Definition.Properties as ImageSettings).TargetLink).LinkBlockStyle);
                        current = ancestor;
                        break;
                    }
            }
            // last is the node where the walk stopped, or null when a climb ran past the root; the
            // nested calls for TCELL continue from it.
            last = current;
        }
    }
}
