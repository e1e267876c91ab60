/*
 * Paragraph-level settings for a WPF Paragraph. They hold two decoration lists (location names and
 * richer decoration descriptions) plus a nullable indent, orphan and widow line counts, and keep
 * flags, where null means not set. IsSameAs, Clone, the attribute writer and reader, ApplyTo and
 * LoadFrom each call the base first and then deal with these fields. WriteAttributes and ApplyTo
 * share the applied-dictionary rule: the first object with a value claims a key as true, and a key
 * left false or absent can still be claimed later. ApplyTo also clears unset properties on the
 * Paragraph, but only the first time a key is seen.
 */
using GarreLix.UIControls;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Documents;
using System.Xml;

namespace GarreLix.Documents.Settings
{
  [PropertyGridExpand]
  [DataContract(Name = "ParagraphSettings")]
  public class ParagraphSettings : BlockSettings
  {
    /// <summary>
    /// Both lists start null and are created on the first read of their property. A getter call can
    /// therefore change the outcome of later checks that read the fields directly, such as those in
    /// IsSameAs, Clone and WriteAttributes.
    /// </summary>
    private DecorationList<DecorationItem<string>> textDecorations = null;
    private DecorationList<DecorationItem<TextDecorationProperties>> visualTextDecorations = null;
    /// <summary>
    /// Null means unset for this and the fields below. LoadFrom maps a Paragraph's 0, NaN or false
    /// back to null.
    /// </summary>
    private double? textIndent = new double?();
    private int? minOrphanLines = new int?();
    private int? minWidowLines = new int?();
    private bool? keepWithNext = new bool?();
    private bool? keepTogether = new bool?();

    public override string DisplayName
    {
      get
      {
        return Properties.Resources.__1907946471;
      }
    }

    [PropertyGridMember(Category = "[res:]ParagraphLayout/[res:]__378109049", DisplayName = "[res:]Collection", IsExpandable = true, ExpandByDefault = true, ValueOptions = "Underline,OverLine,Strikethrough,Baseline")]
    [DataMember(Name = "TextDecorations")]
    [PropertyGridList(PageSize = 10)]
    public DecorationList<DecorationItem<string>> TextDecorations
    {
      // This getter never returns null. A missing list is created and kept, so merely reading the
      // property makes the field non-null.
      get
      {
        if (this.textDecorations == null)
          this.textDecorations = new DecorationList<DecorationItem<string>>();
        return this.textDecorations;
      }
      set
      {
        this.textDecorations = value;
      }
    }

    [PropertyGridMember(Category = "[res:]ParagraphLayout/[res:]__378109049/[res:]Enhenced_", DisplayName = "Collection", ExpandByDefault = true, IsExpandable = true)]
    [DataMember(Name = "VisualTextDecorations")]
    [PropertyGridList(PageSize = 10)]
    public DecorationList<DecorationItem<TextDecorationProperties>> VisualTextDecorations
    {
      // This getter also lazily creates and keeps its list, with the same effect on field-based
      // null checks as TextDecorations.
      get
      {
        if (this.visualTextDecorations == null)
          this.visualTextDecorations = new DecorationList<DecorationItem<TextDecorationProperties>>();
        return this.visualTextDecorations;
      }
      set
      {
        this.visualTextDecorations = value;
      }
    }

    [PropertyGridMember(Category = "[res:]ParagraphLayout", DisplayName = "[res:]_308677443")]
    [DataMember(Name = "TextIndent")]
    public double? TextIndent
    {
      get
      {
        return this.textIndent;
      }
      set
      {
        this.textIndent = value;
      }
    }

    [PropertyGridMember(Category = "[res:]ParagraphLayout", DisplayName = "[res:]__1857918678")]
    [DataMember(Name = "MinOrphanLines")]
    public int? MinOrphanLines
    {
      get
      {
        return this.minOrphanLines;
      }
      set
      {
        this.minOrphanLines = value;
      }
    }

    [DataMember(Name = "MinWidowLines")]
    [PropertyGridMember(Category = "[res:]ParagraphLayout", DisplayName = "[res:]_1328251529")]
    public int? MinWidowLines
    {
      get
      {
        return this.minWidowLines;
      }
      set
      {
        this.minWidowLines = value;
      }
    }

    [DataMember(Name = "KeepWithNext")]
    [PropertyGridMember(Category = "[res:]ParagraphLayout", DisplayName = "[res:]_1477404059", ValueOptions = "true,false")]
    public bool? KeepWithNext
    {
      get
      {
        return this.keepWithNext;
      }
      set
      {
        this.keepWithNext = value;
      }
    }

    [PropertyGridMember(Category = "[res:]ParagraphLayout", DisplayName = "[res:]_620970545", ValueOptions = "true,false")]
    [DataMember(Name = "KeepTogether")]
    public bool? KeepTogether
    {
      get
      {
        return this.keepTogether;
      }
      set
      {
        this.keepTogether = value;
      }
    }

    public override bool IsSameAs(TextSettings other)
    {
      if (!base.IsSameAs(other) || !(other is ParagraphSettings))
        return false;
      ParagraphSettings settings = other as ParagraphSettings;
      // Each nullable field matches when both sides are unset or both hold equal values.
      // TextIndent uses exact double equality, so 1.0 and 0.9999999 differ.
      bool flag = (!this.textIndent.HasValue && !settings.TextIndent.HasValue || this.textIndent.HasValue && settings.TextIndent.HasValue && this.textIndent.Value == settings.TextIndent.Value) && (!this.minOrphanLines.HasValue && !settings.MinOrphanLines.HasValue || this.minOrphanLines.HasValue && settings.MinOrphanLines.HasValue && this.minOrphanLines.Value == settings.MinOrphanLines.Value) && ((!this.minWidowLines.HasValue && !settings.MinWidowLines.HasValue || this.minWidowLines.HasValue && settings.MinWidowLines.HasValue && this.minWidowLines.Value == settings.MinWidowLines.Value) && ((!this.keepWithNext.HasValue && !settings.KeepWithNext.HasValue || this.keepWithNext.HasValue && settings.KeepWithNext.HasValue && this.keepWithNext.Value == settings.KeepWithNext.Value) && (!this.keepTogether.HasValue && !settings.KeepTogether.HasValue || this.keepTogether.HasValue && settings.KeepTogether.HasValue && this.keepTogether.Value == settings.KeepTogether.Value)));
      // VisualTextDecorations are compared in order, a missing list counting as empty, and
      // TextDecorations is compared only when the other side's backing field was created too; an
      // empty list and a never-created one count as different.
      if (!flag || !ParagraphSettings.SameVisualDecorations(this.visualTextDecorations, settings.visualTextDecorations) || this.textDecorations != null != (settings.textDecorations != null))
        return false;
      // Reaching this point with a null field means both fields are null, which counts as equal.
      if (this.textDecorations == null)
        return true;
      // Both lists are non-null here, and differing sizes fail fast before any counting.
      if (this.textDecorations.Count != settings.textDecorations.Count)
        return false;
      // This is a multiset check, not a sequence check. Order is ignored but duplicates are
      // counted, so ["Underline","Underline"] does not match ["Underline","Baseline"].
      for (int index = 0; index < this.textDecorations.Count; ++index)
      {
        string item = this.textDecorations[index].Value;
        // Each value is recounted over both lists, so the loop is quadratic in list length.
        // Because the sizes are already equal, matching counts for every value on this side also
        // prove the other side holds nothing extra. For example, with sizes of 2 and counts
        // matching for Underline, the other list cannot also contain Baseline.
        if (settings.textDecorations.Where<DecorationItem<string>>(x => x.Value == item).Count<DecorationItem<string>>() != this.textDecorations.Where<DecorationItem<string>>(x => x.Value == item).Count<DecorationItem<string>>())
          return false;
      }
      return true;
    }

    private static bool SameVisualDecorations(DecorationList<DecorationItem<TextDecorationProperties>> a, DecorationList<DecorationItem<TextDecorationProperties>> b)
    {
      // Null is treated as an empty list, and entries are compared by position with object.Equals.
      // Order therefore matters here, and whether two TextDecorationProperties values match
      // depends on that type's Equals.
      int count = a == null ? 0 : a.Count;
      if (count != (b == null ? 0 : b.Count))
        return false;
      for (int index = 0; index < count; ++index)
      {
        if (!object.Equals(a[index].Value, b[index].Value))
          return false;
      }
      return true;
    }

    public override TextSettings CloneTextSettings()
    {
      ParagraphSettings copy = new ParagraphSettings();
      copy.Clone(this);
      return copy;
    }

    public override void Clone(TextSettings source)
    {
      base.Clone(source);
      if (!(source is ParagraphSettings))
        return;
      ParagraphSettings settings = source as ParagraphSettings;
      // The decoration lists are copied, so edits to the clone's lists do not show in the source.
      // Reading the property here also creates an empty list on the source.
      this.textDecorations = new DecorationList<DecorationItem<string>>();
      // Both the clone's field and the source's field end up non-null here. A clone therefore
      // passes the null-mismatch check on TextDecorations in IsSameAs against its source.
      foreach (DecorationItem<string> item in settings.TextDecorations)
        this.textDecorations.Add(item.Duplicate());
      // Unlike TextDecorations, a null source visual list stays null on the copy instead of
      // becoming empty. SameVisualDecorations counts null as empty, so the two still compare
      // equal.
      this.visualTextDecorations = null;
      if (settings.visualTextDecorations != null)
      {
        this.visualTextDecorations = new DecorationList<DecorationItem<TextDecorationProperties>>();
        foreach (DecorationItem<TextDecorationProperties> item in settings.visualTextDecorations)
          this.visualTextDecorations.Add(item.Duplicate());
      }
      // The nullable scalars are plain value copies, so unset stays unset.
      this.TextIndent = settings.TextIndent;
      this.MinOrphanLines = settings.MinOrphanLines;
      this.MinWidowLines = settings.MinWidowLines;
      this.KeepWithNext = settings.KeepWithNext;
      this.KeepTogether = settings.KeepTogether;
    }

    public override void WriteAttributes(TextWriter writer, Dictionary<string, bool> applied)
    {
      base.WriteAttributes(writer, applied);
      // Entries are joined with commas and no escaping, and ReadAttributes splits them back on
      // commas. A list that is empty or was never created writes nothing. For example, Underline
      // then Baseline gives TextDecorations="Underline,Baseline". VisualTextDecorations is not
      // written by this method.
      if (this.textDecorations != null && this.textDecorations.Count > 0 && (!applied.ContainsKey("TextDecorations") || !applied["TextDecorations"]))
      {
        writer.Write("TextDecorations=\"");
        for (int index = 0; index < this.textDecorations.Count; ++index)
        {
          DecorationItem<string> item = this.textDecorations[index];
          writer.Write(item.Value);
          if (index < this.textDecorations.Count - 1)
            writer.Write(",");
        }
        writer.Write("\" ");
        applied["TextDecorations"] = true;
      }
      else if (!applied.ContainsKey("TextDecorations"))
        applied["TextDecorations"] = false;
      if (this.TextIndent.HasValue && (!applied.ContainsKey("TextIndent") || !applied["TextIndent"]))
      {
        // TextIndent is written with the invariant culture; ReadAttributes also accepts values
        // written with the current culture.
        writer.Write("TextIndent=\"" + this.textIndent.Value.ToString(CultureInfo.InvariantCulture) + "\" ");
        applied["TextIndent"] = true;
      }
      else if (!applied.ContainsKey("TextIndent"))
        applied["TextIndent"] = false;
      if (this.MinOrphanLines.HasValue && (!applied.ContainsKey("MinOrphanLines") || !applied["MinOrphanLines"]))
      {
        // Ints and bools go through their default ToString. Bools come out as True or False, which
        // bool.Parse in ReadAttributes accepts.
        writer.Write("MinOrphanLines=\"" + this.minOrphanLines.Value + "\" ");
        applied["MinOrphanLines"] = true;
      }
      else if (!applied.ContainsKey("MinOrphanLines"))
        applied["MinOrphanLines"] = false;
      if (this.MinWidowLines.HasValue && (!applied.ContainsKey("MinWidowLines") || !applied["MinWidowLines"]))
      {
        writer.Write("MinWidowLines=\"" + this.minWidowLines.Value + "\" ");
        applied["MinWidowLines"] = true;
      }
      else if (!applied.ContainsKey("MinWidowLines"))
        applied["MinWidowLines"] = false;
      if (this.KeepWithNext.HasValue && (!applied.ContainsKey("KeepWithNext") || !applied["KeepWithNext"]))
      {
        writer.Write("KeepWithNext=\"" + this.keepWithNext.Value + "\" ");
        applied["KeepWithNext"] = true;
      }
      else if (!applied.ContainsKey("KeepWithNext"))
        applied["KeepWithNext"] = false;
      // The last property uses the same claim-or-mark-absent rule. The early return in its else
      // branch only skips the final assignment when the key already exists.
      if (this.KeepTogether.HasValue && (!applied.ContainsKey("KeepTogether") || !applied["KeepTogether"]))
      {
        writer.Write("KeepTogether=\"" + this.keepTogether.Value + "\" ");
        applied["KeepTogether"] = true;
      }
      else
      {
        if (applied.ContainsKey("KeepTogether"))
          return;
        applied["KeepTogether"] = false;
      }
    }

    public override void ReadAttributes(XmlNode node)
    {
      base.ReadAttributes(node);
      if (node.Attributes["TextDecorations"] != null)
      {
        this.textDecorations = new DecorationList<DecorationItem<string>>();
        // Each comma-separated piece becomes one item, without trimming. The new list replaces any
        // list already held instead of adding to it.
        foreach (string str in node.Attributes["TextDecorations"].Value.Split(new char[1]{ ',' }))
          this.textDecorations.Add(new DecorationItem<string>(str));
      }
      if (node.Attributes["TextIndent"] != null)
      {
        try
        {
          double parsed;
          // The invariant culture is tried first, matching WriteAttributes. If that fails,
          // double.Parse uses the current culture, whose separators then decide the result. If
          // that also throws, the exception is swallowed and textIndent keeps its previous value.
          // For example, "12.5" is read by the first attempt.
          this.textIndent = new double?(double.TryParse(node.Attributes["TextIndent"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed) ? parsed : double.Parse(node.Attributes["TextIndent"].Value));
        }
        catch
        {
        }
      }
      if (node.Attributes["MinOrphanLines"] != null)
        this.minOrphanLines = new int?(int.Parse(node.Attributes["MinOrphanLines"].Value));
      if (node.Attributes["MinWidowLines"] != null)
        this.minWidowLines = new int?(int.Parse(node.Attributes["MinWidowLines"].Value));
      if (node.Attributes["KeepWithNext"] != null)
        this.keepWithNext = new bool?(bool.Parse(node.Attributes["KeepWithNext"].Value));
      if (node.Attributes["KeepTogether"] == null)
        return;
      this.keepTogether = new bool?(bool.Parse(node.Attributes["KeepTogether"].Value));
    }

    public override void ApplyTo(TextElement element, Dictionary<string, bool> applied)
    {
      base.ApplyTo(element, applied);
      if (!(element is Paragraph))
        return;
      Paragraph paragraph = element as Paragraph;
      // A frozen TextDecorations collection on the paragraph is left untouched, and this object
      // then records nothing for the TextDecorations key.
      if (!paragraph.TextDecorations.IsFrozen)
      {
        // The TextDecorations getter creates textDecorations if needed, and VisualTextDecorations
        // is read only when the first list is empty. A match builds a new collection that replaces
        // the paragraph's decorations: location names first, then visual decorations, each in list
        // order.
        if ((this.TextDecorations != null && this.TextDecorations.Count > 0 || this.VisualTextDecorations != null && this.VisualTextDecorations.Count > 0) && (!applied.ContainsKey("TextDecorations") || !applied["TextDecorations"]))
        {
          paragraph.TextDecorations = new TextDecorationCollection();
          if (this.textDecorations != null)
          {
            for (int index = 0; index < this.textDecorations.Count; ++index)
            {
              DecorationItem<string> item = this.textDecorations[index];
              TextDecoration textDecoration = new TextDecoration();
              // Enum.Parse is case-sensitive here and throws on a name that is not a
              // TextDecorationLocation member. The paragraph then keeps the new collection with
              // the decorations added so far, and the key is not claimed.
              textDecoration.Location = (TextDecorationLocation) Enum.Parse(typeof (TextDecorationLocation), item.Value);
              paragraph.TextDecorations.Add(textDecoration);
            }
          }
          if (this.visualTextDecorations != null)
          {
            for (int index = 0; index < this.visualTextDecorations.Count; ++index)
            {
              DecorationItem<TextDecorationProperties> item = this.visualTextDecorations[index];
              // Each visual entry contributes whatever decoration its Create call returns, added
              // after all location-based entries.
              paragraph.TextDecorations.Add(item.Value.Create());
            }
          }
          applied["TextDecorations"] = true;
        }
        else if (!applied.ContainsKey("TextDecorations"))
        {
          // ClearValue removes the local value, so the paragraph falls back to its inherited or
          // default decorations. This happens only when no earlier object has recorded the key.
          paragraph.ClearValue(Paragraph.TextDecorationsProperty);
          applied["TextDecorations"] = false;
        }
      }
      // The remaining properties follow one pattern. When this object has a value and the key is
      // unclaimed, the value is set and the key claimed; otherwise the local value is cleared only
      // if the key is new. Example with A (TextIndent 10) and B (unset): applying A then B, A sets
      // 10 and marks true, and B leaves it. Applying B then A, B clears the value and marks false,
      // and A then sets 10 and marks true.
      if (this.TextIndent.HasValue && (!applied.ContainsKey("TextIndent") || !applied["TextIndent"]))
      {
        paragraph.TextIndent = this.textIndent.Value;
        applied["TextIndent"] = true;
      }
      else if (!applied.ContainsKey("TextIndent"))
      {
        paragraph.ClearValue(Paragraph.TextIndentProperty);
        applied["TextIndent"] = false;
      }
      if (this.MinOrphanLines.HasValue && (!applied.ContainsKey("MinOrphanLines") || !applied["MinOrphanLines"]))
      {
        paragraph.MinOrphanLines = this.minOrphanLines.Value;
        applied["MinOrphanLines"] = true;
      }
      else if (!applied.ContainsKey("MinOrphanLines"))
      {
        paragraph.ClearValue(Paragraph.MinOrphanLinesProperty);
        applied["MinOrphanLines"] = false;
      }
      if (this.MinWidowLines.HasValue && (!applied.ContainsKey("MinWidowLines") || !applied["MinWidowLines"]))
      {
        paragraph.MinWidowLines = this.minWidowLines.Value;
        applied["MinWidowLines"] = true;
      }
      else if (!applied.ContainsKey("MinWidowLines"))
      {
        paragraph.ClearValue(Paragraph.MinWidowLinesProperty);
        applied["MinWidowLines"] = false;
      }
      if (this.KeepWithNext.HasValue && (!applied.ContainsKey("KeepWithNext") || !applied["KeepWithNext"]))
      {
        paragraph.KeepWithNext = this.keepWithNext.Value;
        applied["KeepWithNext"] = true;
      }
      else if (!applied.ContainsKey("KeepWithNext"))
      {
        paragraph.ClearValue(Paragraph.KeepWithNextProperty);
        applied["KeepWithNext"] = false;
      }
      if (this.KeepTogether.HasValue && (!applied.ContainsKey("KeepTogether") || !applied["KeepTogether"]))
      {
        paragraph.KeepTogether = this.keepTogether.Value;
        applied["KeepTogether"] = true;
      }
      else
      {
        if (applied.ContainsKey("KeepTogether"))
          return;
        paragraph.ClearValue(Paragraph.KeepTogetherProperty);
        applied["KeepTogether"] = false;
      }
    }

    public override void LoadFrom(TextElement element)
    {
      base.LoadFrom(element);
      if (!(element is Paragraph))
        return;
      Paragraph paragraph = element as Paragraph;
      // Each decoration contributes only its Location name, appended to whatever list this object
      // already holds. Richer decoration details are not loaded into VisualTextDecorations.
      if (paragraph.TextDecorations != null && paragraph.TextDecorations.Count > 0)
      {
        foreach (TextDecoration textDecoration in paragraph.TextDecorations)
        {
          DecorationItem<string> item = new DecorationItem<string>(textDecoration.Location.ToString());
          this.TextDecorations.Add(item);
        }
      }
      // 0 and NaN count as unset, so an explicit indent of 0 loads as null. The blocks below map 0
      // line counts and false keep flags to null in the same way.
      if (!double.IsNaN(paragraph.TextIndent) && paragraph.TextIndent != 0.0)
        this.textIndent = new double?(paragraph.TextIndent);
      else
        this.textIndent = new double?();
      if (paragraph.MinOrphanLines != 0)
        this.minOrphanLines = new int?(paragraph.MinOrphanLines);
      else
        this.minOrphanLines = new int?();
      if (paragraph.MinWidowLines != 0)
        this.minWidowLines = new int?(paragraph.MinWidowLines);
      else
        this.minWidowLines = new int?();
      if (paragraph.KeepWithNext)
        this.keepWithNext = new bool?(paragraph.KeepWithNext);
      else
        this.keepWithNext = new bool?();
      if (paragraph.KeepTogether)
        this.keepTogether = new bool?(paragraph.KeepTogether);
      else
        this.keepTogether = new bool?();
    }
  }
}
