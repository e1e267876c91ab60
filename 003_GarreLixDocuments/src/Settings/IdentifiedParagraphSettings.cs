/*
 * Paragraph settings extended with a Category and an Order. These two sit on top of
 * ParagraphSettings and are carried over by cloning once the base copy is done.
 */
using GarreLix.UIControls;
using System.Runtime.Serialization;

namespace GarreLix.Documents.Settings
{
  /// <summary>
  /// Category is a DataMember and Order is not, so only Category survives data-contract
  /// serialization.
  /// </summary>
  [PropertyGridExpand]
  [DataContract(Name = "IDParagraphSettings")]
  public class IdentifiedParagraphSettings : ParagraphSettings
  {
    private string category;
    private int order;

    public override string DisplayName
    {
      get
      {
        return Properties.Resources._1976398400;
      }
    }

    [DataMember(Name = "Category")]
    [PropertyGridMember(Category = "[res:]Identity_", DisplayName = "[res:]Category", ValueOptions = "-", IsEditable = true, IsReference = true, ReferenceSource = "reference_categories")]
    public string Category
    {
      get
      {
        return this.category;
      }
      set
      {
        this.category = value;
      }
    }

    public int Order
    {
      get
      {
        return this.order;
      }
      set
      {
        this.order = value;
      }
    }

    public override TextSettings CloneTextSettings()
    {
      IdentifiedParagraphSettings copy = new IdentifiedParagraphSettings();
      copy.Clone(this);
      return copy;
    }

    /// <summary>
    /// When the source is a plain ParagraphSettings, only the base fields are copied, and Category
    /// and Order keep their current values.
    /// </summary>
    public override void Clone(TextSettings source)
    {
      base.Clone(source);
      if (!(source is IdentifiedParagraphSettings))
        return;
      IdentifiedParagraphSettings settings = source as IdentifiedParagraphSettings;
      this.Category = settings.Category;
      this.Order = settings.Order;
    }
  }
}
