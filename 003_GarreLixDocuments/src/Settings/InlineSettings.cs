/*
 * Holds the inline-level text values (baseline alignment, flow direction and two decoration lists)
 * on top of the base TextSettings, and moves them between editable properties, attribute text, XML
 * attributes and live WPF Inline elements. Each override calls the base first, and derived classes
 * such as AnchoredBlockSettings call these in turn. WriteAttributes and ApplyTo share a dictionary
 * of attribute names with derived classes and other settings objects. A true entry means a value
 * was already written or applied and must not be replaced, while false means nothing has claimed
 * the key yet. Decorations go through the "TextDecorations" key, and the named and visual lists
 * are applied together under it.
 */
namespace GarreLix.Documents.Settings
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Windows;
    using System.Windows.Documents;
    using System.Xml;
    using GarreLix.Documents.Properties;
    using GarreLix.UIControls;

    /// <summary>
    /// Serialized as a data contract and shown in the property grid. The two decoration lists stay
    /// null until a property getter or Clone creates them.
    /// </summary>
    [DataContract(Name = "InlineSettings")]
    [PropertyGridExpand]
    public class InlineSettings : TextSettings
    {
        /// <summary>
        /// Null means the element keeps its own baseline alignment. LoadFrom also maps Top
        /// back to null.
        /// </summary>
        private BaselineAlignment? baselineAlignment = null ;
        /// <summary>
        /// Decoration location names such as Underline or Strikethrough, written as a
        /// comma-separated attribute and turned into TextDecoration objects by ApplyTo.
        /// </summary>
        private EditableList<ItemWrapper<string>> textDecorations = null;
        /// <summary>
        /// Decorations built through TextDecorationProperties.Create. These are applied to elements,
        /// compared and copied, but not written as attributes by this class.
        /// </summary>
        private EditableList<ItemWrapper<TextDecorationProperties>> visualTextDecorations = null;
        /// <summary>
        /// Null means the element keeps its own flow direction. LoadFrom also maps
        /// LeftToRight back to null.
        /// </summary>
        private FlowDirection? flowDirection = null ;

        public override string DisplayName
        {
            get
            {
                return Resources._1010154222;
            }
        }

        [PropertyGridMember(Category = "[res:]_1010154222", DisplayName = "[res:]_981696310", Choices = @"Top,Center,Bottom,Baseline,TextTop,TextBottom,Subscript,Superscript")]
        [DataMember(Name = "BaselineAlignment")]
        public BaselineAlignment? BaselineAlignment
        {
            get
            {
                return baselineAlignment;
            }
            set
            {
                baselineAlignment = value;
            }
        }

        /// <summary>
        /// The getter creates an empty list on first read, which also covers objects deserialized
        /// without a list, so callers never get null from it.
        /// </summary>
        [DataMember(Name = "TextDecorations")]
        [PropertyGridList(PageSize = 10)]
        [PropertyGridMember(Category = "[res:]_1010154222/[res:]_820699564", DisplayName = "[res:]Collection", Choices = @"Underline,OverLine,Strikethrough,Baseline", AllowAdd = true, AllowRemove = true)]
        public EditableList<ItemWrapper<string>> TextDecorations
        {
            get
            {
                if (textDecorations == null)
                    textDecorations = new EditableList<ItemWrapper<string>>();
                return textDecorations;
            }
            set
            {
                textDecorations = value;
            }
        }

        [PropertyGridMember(Category = "[res:]_1010154222/[res:]_820699564/[res:]Enhenced_", DisplayName = @"Collection", AllowAdd = true, AllowRemove = true)]
        [DataMember(Name = "VisualTextDecorations")]
        [PropertyGridList(PageSize = 10)]
        public EditableList<ItemWrapper<TextDecorationProperties>> VisualTextDecorations
        {
            get
            {
                if (visualTextDecorations == null)
                    visualTextDecorations = new EditableList<ItemWrapper<TextDecorationProperties>>();
                return visualTextDecorations;
            }
            set
            {
                visualTextDecorations = value;
            }
        }

        [PropertyGridMember(Category = "[res:]_1010154222", DisplayName = "[res:]__443014252", Choices = @"LeftToRight,RightToLeft")]
        [DataMember(Name = "FlowDirection")]
        public FlowDirection? FlowDirection
        {
            get
            {
                return flowDirection;
            }
            set
            {
                flowDirection = value;
            }
        }

        /// <summary>
        /// Equal only when both baseline alignment and flow direction match, counting null as equal
        /// only to null, both decoration lists hold the same names, and both visual decoration lists
        /// hold the same decorations in order.
        /// </summary>
        public override bool IsSameAs(TextSettings other)
        {
            // The base values must match first, and other must be an InlineSettings.
            if (!base.IsSameAs(other))
                return false;
            if (!(other is InlineSettings))
                return false;

            var param = other as InlineSettings;

            if (
               (baselineAlignment == null && param.BaselineAlignment == null ||
               (baselineAlignment != null && param.BaselineAlignment != null && baselineAlignment == param.BaselineAlignment)) &&
               (
                 (flowDirection == null && param.FlowDirection == null) ||
                 (flowDirection != null && param.FlowDirection != null && flowDirection == param.FlowDirection)
               )
              )
            {
                // These Count reads go through the properties, which create empty lists on both
                // objects if needed, so the loops below can read the fields directly.
                if (TextDecorations.Count != param.TextDecorations.Count)
                    return false;
                // Each name must appear as often in the other list, so order is ignored.
                // For example, [Underline, Strikethrough] matches [Strikethrough, Underline].
                for (var i = 0; i < textDecorations.Count; i++)
                {
                    var item = textDecorations[i];
                    if (param.textDecorations.Where(d => d.Value == item.Value).Count() != textDecorations.Where(d => d.Value == item.Value).Count())
                        return false;
                }
                if (VisualTextDecorations.Count != param.VisualTextDecorations.Count)
                    return false;
                // The visual decorations are compared by position with object.Equals on each
                // Value, so the same decorations in a different order count as different.
                for (var i = 0; i < visualTextDecorations.Count; i++)
                {
                    if (!object.Equals(visualTextDecorations[i].Value, param.visualTextDecorations[i].Value))
                        return false;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates an empty InlineSettings and lets Clone copy the base and inline values onto it.
        /// </summary>
        public override TextSettings CloneTextSettings()
        {
            var htmlData = new InlineSettings();

            htmlData.Clone(this);

            return htmlData;
        }

        public override void Clone(TextSettings source)
        {
            base.Clone(source);

            if (source is InlineSettings)
            {
                InlineSettings settings = source as InlineSettings;

                // The decoration lists are copied, so an edit to the copy's lists does not show in
                // the source.
                textDecorations = new EditableList<ItemWrapper<string>>();
                foreach (var item in settings.TextDecorations)
                    textDecorations.Add(item.Clone());
                visualTextDecorations = new EditableList<ItemWrapper<TextDecorationProperties>>();
                foreach (var item in settings.VisualTextDecorations)
                    visualTextDecorations.Add(item.Clone());
                baselineAlignment = settings.BaselineAlignment;
                flowDirection = settings.FlowDirection;
            }
        }

        /// <summary>
        /// Writes the named decorations and the two enum values as Name="value" pairs. Each key is
        /// written only if no earlier call with the same dictionary has set it to true. An unset
        /// value whose key is absent gets false, so a later settings object can still supply it.
        /// </summary>
        public override void WriteAttributes(TextWriter writer, Dictionary<string, bool> processed)
        {
            base.WriteAttributes(writer, processed);

            if (textDecorations != null && textDecorations.Count > 0)
            {
                if (!processed.ContainsKey("TextDecorations") || processed["TextDecorations"] == false)
                {
                    // The names are joined with commas and no spaces, so [Underline,
                    // Strikethrough] is written as TextDecorations="Underline,Strikethrough".
                    writer.Write(@"TextDecorations=""");
                    for (var i = 0; i < textDecorations.Count; i++)
                    {
                        var item = textDecorations[i];
                        writer.Write(item.Value);
                        if (i < textDecorations.Count - 1)
                            writer.Write(@",");
                    }

                    writer.Write(@""" ");
                    processed["TextDecorations"] = true;
                }
            }
            else
                if (!processed.ContainsKey("TextDecorations"))
                    processed["TextDecorations"] = false;

            if (BaselineAlignment != null)
            {
                if (!processed.ContainsKey("BaselineAlignment") || processed["BaselineAlignment"] == false)
                {
                    writer.Write(@"BaselineAlignment=""" + baselineAlignment + @""" ");
                    processed["BaselineAlignment"] = true;
                }
            }
            else
                if (!processed.ContainsKey("BaselineAlignment"))
                    processed["BaselineAlignment"] = false;

            if (FlowDirection != null)
            {
                if (!processed.ContainsKey("FlowDirection") || processed["FlowDirection"] == false)
                {
                    writer.Write(@"FlowDirection=""" + flowDirection + @""" ");
                    processed["FlowDirection"] = true;
                }
            }
            else
                if (!processed.ContainsKey("FlowDirection"))
                    processed["FlowDirection"] = false;
        }

        /// <summary>
        /// Only attributes present on the node change the fields, and the rest keep their current
        /// values. An unknown enum name makes Enum.Parse throw out of this method.
        /// </summary>
        public override void ReadAttributes(XmlNode node)
        {
            base.ReadAttributes(node);

            if(node.Attributes["BaselineAlignment"] != null)
                baselineAlignment = (BaselineAlignment)Enum.Parse(typeof(BaselineAlignment), node.Attributes["BaselineAlignment"].Value);

            if (node.Attributes["FlowDirection"] != null)
                flowDirection = (FlowDirection)Enum.Parse(typeof(FlowDirection), node.Attributes["FlowDirection"].Value);
        }



        /// <summary>
        /// Acts only on Inline elements. Each value is assigned when its key is absent or false and
        /// then marked true. When a value is unset and its key is absent, the value is cleared on
        /// the element and the key is marked false.
        /// </summary>
        public override void ApplyTo(TextElement element, Dictionary<string, bool> processed)
        {
            base.ApplyTo(element, processed);

            if (element is Inline)
            {
                var inline = element as Inline;

                // A frozen decoration collection cannot be changed, so its decorations are left as
                // they are and the key is not recorded at all.
                if (!inline.TextDecorations.IsFrozen)
                {
                    if ( (textDecorations != null && textDecorations.Count > 0 || visualTextDecorations != null && visualTextDecorations.Count > 0) 
                        && (!processed.ContainsKey("TextDecorations") || processed["TextDecorations"] == false))
                    {
                        // The element's own collection is emptied and refilled when it exists, so
                        // decorations the element had before do not survive alongside the new
                        // ones.
                        if (inline.TextDecorations == null)
                            inline.TextDecorations = new TextDecorationCollection();
                        else
                            inline.TextDecorations.Clear();

                        if(textDecorations != null)
                        for (var i = 0; i < textDecorations.Count; i++)
                        {
                            var item = textDecorations[i];

                            var dec = new TextDecoration();
                            try
                            {
                                // Names are parsed case-sensitively. A name that matches no
                                // TextDecorationLocation throws and is skipped by the empty catch,
                                // and a location already in the collection is not added twice, so
                                // [Underline, Underline] yields one decoration.
                                dec.Location = (TextDecorationLocation)Enum.Parse(typeof(TextDecorationLocation), item.Value);
                                if (inline.TextDecorations.Where(d => d.Location == dec.Location).Count() == 0)
                                    inline.TextDecorations.Add(dec);
                            }
                            catch
                            {
                            }

                        }

                        if(visualTextDecorations != null)
                        for (var i = 0; i < visualTextDecorations.Count; i++)
                        {
                            var item = visualTextDecorations[i];
                            // Each visual decoration adds whatever its Create method builds, with
                            // no duplicate check, after the named decorations.
                            inline.TextDecorations.Add(item.Value.Create());
                        }
                        processed["TextDecorations"] = true;
                    }
                    else if(!processed.ContainsKey("TextDecorations"))
                    {
                        // With no decorations to apply and the key unclaimed, the element's
                        // decorations are removed and the key is marked false, so a later settings
                        // object can still supply some.
                        inline.TextDecorations.Clear();
                        processed["TextDecorations"] = false;
                    }
                }

                // Unlike the decoration block, these two keys are handled even when the decoration
                // collection is frozen.
                if (BaselineAlignment != null)
                {
                    if (!processed.ContainsKey("BaselineAlignment") || processed["BaselineAlignment"] == false)
                    {
                        inline.BaselineAlignment = baselineAlignment.Value;
                        processed["BaselineAlignment"] = true;
                    }
                } 
                else if(!processed.ContainsKey("BaselineAlignment"))
                {
                    inline.ClearValue(Inline.BaselineAlignmentProperty);
                    processed["BaselineAlignment"] = false;
                }

                if (FlowDirection != null)
                {
                    if (!processed.ContainsKey("FlowDirection") || processed["FlowDirection"] == false)
                    {
                        inline.FlowDirection = flowDirection.Value;
                        processed["FlowDirection"] = true;
                    }
                } 
                else if(!processed.ContainsKey("FlowDirection"))
                {
                    inline.ClearValue(Inline.FlowDirectionProperty);
                    processed["FlowDirection"] = false;
                }
            }

        }

        /// <summary>
        /// Reads the inline values back from an Inline element. Baseline alignment and flow
        /// direction are always overwritten, but the named decoration list is merged, not replaced.
        /// </summary>
        public override void LoadFrom(TextElement element)
        {
            base.LoadFrom(element);

            if (element is Inline)
            {
                var inline = element as Inline;

                if (inline.TextDecorations != null && inline.TextDecorations.Count > 0)
                {
                    // Location names already in the list stay and only new ones are appended, so
                    // names that were in the list before the call are kept even if the element
                    // lacks them. If the element has no decorations, the list is cleared instead.
                    foreach (var d in inline.TextDecorations)
                    {
                        var item= new ItemWrapper<string>(d.Location.ToString());
                        if (TextDecorations.Where(f => f.Value == d.Location.ToString()).Count() == 0)
                        TextDecorations.Add(item);
                    }
                }
                else
                    TextDecorations.Clear();

                // Baseline is the WPF default and becomes null.
                if (inline.BaselineAlignment != System.Windows.BaselineAlignment.Baseline)
                    baselineAlignment = inline.BaselineAlignment;
                else
                    baselineAlignment = null;

                // LeftToRight is the WPF default, so it becomes null and is neither written nor
                // applied later.
                if (inline.FlowDirection != System.Windows.FlowDirection.LeftToRight)
                    flowDirection = inline.FlowDirection;
                else
                    flowDirection = null;
            }
        }
    }
}
