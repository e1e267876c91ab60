/*
 * Block settings for a WPF Section: a nullable HasTrailingParagraphBreakOnPaste flag plus an
 * optional nested ParagraphSettings. Each override calls its base first and then handles the flag,
 * which moves between this object, attribute text on write, an XmlNode on read, and a live Section
 * through ApplyTo and LoadFrom. A shared applied dictionary lets several settings objects be
 * written or applied in turn. The first object that holds a value marks the key true. Later
 * objects neither overwrite that value nor reset the key.
 */
using GarreLix.UIControls;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Documents;
using System.Xml;

namespace GarreLix.Documents.Settings
{
  [DataContract(Name = "LogicSectionSettings")]
  [PropertyGridExpand]
  public class LogicSectionSettings : BlockSettings
  {
    /// <summary>
    /// Null means the flag is not set; it is then neither written nor applied.
    /// </summary>
    private bool? hasTrailingParagraphBreakOnPaste = new bool?();
    /// <summary>
    /// This nested paragraph layout is read here only by IsSameAs and Clone. WriteAttributes,
    /// ReadAttributes, ApplyTo and LoadFrom in this class leave it alone.
    /// </summary>
    private ParagraphSettings paragraphs;

    public override string DisplayName
    {
      get
      {
        return Properties.Resources.LogicSection;
      }
    }

    [DataMember(Name = "HasTrailingParagraphBreakOnPaste")]
    [PropertyGridMember(Category = "[res:]SectionLayout", DisplayName = "[res:]HasTrailingParagraphBreakOnPaste", ValueOptions = "true,false")]
    public bool? HasTrailingParagraphBreakOnPaste
    {
      get
      {
        return this.hasTrailingParagraphBreakOnPaste;
      }
      set
      {
        this.hasTrailingParagraphBreakOnPaste = value;
      }
    }

    [DataMember(Name = "Paragraphs")]
    [PropertyGridMember(Category = "[res:]ParagraphProperties", DisplayName = "[res:]ParagraphLayout", IsExpandable = true, ExpandByDefault = true)]
    public ParagraphSettings Paragraphs
    {
      get
      {
        return this.paragraphs;
      }
      set
      {
        this.paragraphs = value;
      }
    }

    public override bool IsSameAs(TextSettings other)
    {
      if (!base.IsSameAs(other) || !(other is LogicSectionSettings))
        return false;
      LogicSectionSettings settings = other as LogicSectionSettings;
      // Paragraphs match when both are null, or when both are non-null and the first IsSameAs the
      // second. The flag matches when both sides are unset or both hold the same value; for
      // example, null against false is not the same.
      return (this.Paragraphs != null || settings.Paragraphs == null) && (this.Paragraphs == null || settings.Paragraphs != null && this.Paragraphs.IsSameAs(settings.Paragraphs)) && (!this.hasTrailingParagraphBreakOnPaste.HasValue && !settings.HasTrailingParagraphBreakOnPaste.HasValue || this.hasTrailingParagraphBreakOnPaste.HasValue && settings.HasTrailingParagraphBreakOnPaste.HasValue && this.hasTrailingParagraphBreakOnPaste.Value == settings.HasTrailingParagraphBreakOnPaste.Value);
    }

    public override TextSettings CloneTextSettings()
    {
      LogicSectionSettings copy = new LogicSectionSettings();
      copy.Clone(this);
      return copy;
    }

    public override void Clone(TextSettings source)
    {
      base.Clone(source);
      if (!(source is LogicSectionSettings))
        return;
      LogicSectionSettings settings = source as LogicSectionSettings;
      // A null source Paragraphs leaves this object's Paragraphs as it was. A non-null one is
      // copied into a new plain ParagraphSettings, so the Category and Order of an
      // IdentifiedParagraphSettings source are not carried over.
      if (settings.Paragraphs != null)
      {
        this.Paragraphs = new ParagraphSettings();
        this.Paragraphs.Clone(settings.Paragraphs);
      }
      this.HasTrailingParagraphBreakOnPaste = settings.HasTrailingParagraphBreakOnPaste;
    }

    public override void WriteAttributes(TextWriter writer, Dictionary<string, bool> applied)
    {
      base.WriteAttributes(writer, applied);
      // The flag is written only if no earlier writer has claimed the key. When nothing is
      // written, the key is set to false only if it is absent, so a true left by an earlier object
      // stays. The value is written through bool's ToString, giving True or False.
      if (this.HasTrailingParagraphBreakOnPaste.HasValue && (!applied.ContainsKey("HasTrailingParagraphBreakOnPaste") || !applied["HasTrailingParagraphBreakOnPaste"]))
      {
        writer.Write("HasTrailingParagraphBreakOnPaste=\"" + this.hasTrailingParagraphBreakOnPaste.Value + "\" ");
        applied["HasTrailingParagraphBreakOnPaste"] = true;
      }
      else
      {
        if (applied.ContainsKey("HasTrailingParagraphBreakOnPaste"))
          return;
        applied["HasTrailingParagraphBreakOnPaste"] = false;
      }
    }

    public override void ReadAttributes(XmlNode node)
    {
      base.ReadAttributes(node);
      if (node.Attributes["HasTrailingParagraphBreakOnPaste"] == null)
        return;
      // bool.Parse accepts the True or False written above, in any letter case, and throws on
      // other text. A missing attribute leaves the current value in place.
      this.hasTrailingParagraphBreakOnPaste = new bool?(bool.Parse(node.Attributes["HasTrailingParagraphBreakOnPaste"].Value));
    }

    public override void ApplyTo(TextElement element, Dictionary<string, bool> applied)
    {
      base.ApplyTo(element, applied);
      if (!(element is Section))
        return;
      Section section = element as Section;
      // This only sets the property. When the flag is unset, the Section's value is not cleared,
      // unlike the properties handled in ParagraphSettings.ApplyTo.
      if (this.HasTrailingParagraphBreakOnPaste.HasValue && (!applied.ContainsKey("HasTrailingParagraphBreakOnPaste") || !applied["HasTrailingParagraphBreakOnPaste"]))
      {
        section.HasTrailingParagraphBreakOnPaste = this.hasTrailingParagraphBreakOnPaste.Value;
        applied["HasTrailingParagraphBreakOnPaste"] = true;
      }
      else
      {
        if (applied.ContainsKey("HasTrailingParagraphBreakOnPaste"))
          return;
        applied["HasTrailingParagraphBreakOnPaste"] = false;
      }
    }

    public override void LoadFrom(TextElement element)
    {
      base.LoadFrom(element);
      if (!(element is Section))
        return;
      Section section = element as Section;
      // The Section's current value is always stored, so after LoadFrom the flag is never null,
      // even when the Section holds its default.
      this.hasTrailingParagraphBreakOnPaste = new bool?(section.HasTrailingParagraphBreakOnPaste);
    }
  }
}
