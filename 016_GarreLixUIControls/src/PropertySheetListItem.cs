/*
 * Wraps one value of type T with a tooltip and last-access time for data-contract serialization,
 * and pushes its tooltip to an editor control when one is attached.
 */
using System;
namespace GarreLix.UIControls
{
using System.Runtime.Serialization;

[DataContract(Name="PropertySheetListItem")]
public class PropertySheetListItem<T>
{
 
	public PropertySheetListItem()
	{
	}
	public PropertySheetListItem(T value)
	{
		Value =  value ;
	}
    public PropertySheetListItem(T value,string  descr)
	{
		Value =  value ;
		ToolTip = descr ;
	}
	private T value;
	private string toolTip;
	private DateTime lastAccessed;
	[DataMember(Name="Value")]
	public T  Value {
		get => value ;
		set => this.value = value ;
	}
	[DataMember(Name="ToolTip")]
	public string ToolTip {
		get => toolTip ;
		set => toolTip = value ;
	}
	[DataMember(Name="LastAccessed")]
	public DateTime  LastAccessed {
		get => lastAccessed ;
		set => lastAccessed = value ;
	}
	/// <summary>
	/// Shallow object copy
	/// </summary>
	/// <returns></returns>
	public PropertySheetListItem<T>  CreateNewCopy()
	{
		PropertySheetListItem<T> copy = new PropertySheetListItem<T>() ;
		// Both branches assign the same reference, so a PropertySheet value is shared, not cloned,
		// by the copy.
		if (typeof(PropertySheet).IsAssignableFrom(typeof(T)) && Value != null)
		{
			PropertySheet sheet = Value as PropertySheet ;
			copy.Value = Value  ;
		}
		else copy.Value = Value  ;
		copy.ToolTip = ToolTip  ;
		copy.LastAccessed = LastAccessed  ;
		return copy ;
	}
	Containers.EditorControl editor = null ;
	public Containers.EditorControl Editor {
		get
		{
			return editor ;
		}
		set
		{
			editor = value ;
			// The tooltip is only pushed here, so ToolTip must be set before Editor; an empty
			// tooltip leaves the editor's own tooltip unchanged.
			if (editor != null && !string.IsNullOrEmpty(ToolTip))
			{
				if (Data.ResourceValueConverter.IsResourceReference(ToolTip)) editor.ToolTip =  Data.ResourceValueConverter.LoadResourceString(ToolTip) ;
				else editor.ToolTip = ToolTip ;
			}
		}
	}
}
}
