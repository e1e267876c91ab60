/*
 * Logic-section settings that add a Category and an Order to everything LogicSectionSettings
 * holds. Cloning copies the base settings first and then these two values.
 */
using GarreLix.UIControls;
using System.Runtime.Serialization;

namespace GarreLix.Documents.Settings
{
  /// <summary>
  /// Only Category carries a DataMember, so data-contract serialization keeps Category and leaves
  /// Order out.
  /// </summary>
  [DataContract(Name = "IDLogicSectionSettings")]
  [PropertyGridExpand]
  public class IdentifiedLogicSectionSettings : LogicSectionSettings
  {
    private string category;
    private int order;

    public override string DisplayName
    {
      get
      {
        return Properties.Resources._640779039;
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
      IdentifiedLogicSectionSettings copy = new IdentifiedLogicSectionSettings();
      copy.Clone(this);
      return copy;
    }

    /// <summary>
    /// The LogicSectionSettings part is copied from any source. Category and Order are copied only
    /// when the source is also an IdentifiedLogicSectionSettings; otherwise they keep their current
    /// values, which are null and 0 on a fresh copy from CloneTextSettings.
    /// </summary>
    public override void Clone(TextSettings source)
    {
      base.Clone(source);
      if (!(source is IdentifiedLogicSectionSettings))
        return;
      IdentifiedLogicSectionSettings settings = source as IdentifiedLogicSectionSettings;
      this.Category = settings.Category;
      this.Order = settings.Order;
    }
  }
}
