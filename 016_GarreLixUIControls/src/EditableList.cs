using System;
namespace GarreLix.UIControls
{
using System.Runtime.Serialization;

/// <summary>
/// A list property that the grid edits page by page (see ItemList).
/// </summary>
public class EditableList<T> : ItemList<T>
{
}

/// <summary>
/// The same list under its other name.
/// </summary>
public class DecorationList<T> : ItemList<T>
{
}

/// <summary>
/// An element of an EditableList: a value with its tooltip.
/// </summary>
[DataContract]
public class ItemWrapper<T> : PropertySheetListItem<T>
{
	public ItemWrapper()
	{
	}
	public ItemWrapper(T value) : base(value)
	{
	}
	public ItemWrapper(T value, string descr) : base(value, descr)
	{
	}
	/// <summary>
	/// Shallow copy, as CreateNewCopy.
	/// </summary>
	public ItemWrapper<T> Clone()
	{
		return new ItemWrapper<T>(Value, ToolTip) { LastAccessed = LastAccessed } ;
	}
}

/// <summary>
/// The same element under its other name, element of a DecorationList.
/// </summary>
[DataContract]
public class DecorationItem<T> : PropertySheetListItem<T>
{
	public DecorationItem()
	{
	}
	public DecorationItem(T value) : base(value)
	{
	}
	public DecorationItem(T value, string descr) : base(value, descr)
	{
	}
	/// <summary>
	/// Shallow copy, as CreateNewCopy.
	/// </summary>
	public DecorationItem<T> Duplicate()
	{
		return new DecorationItem<T>(Value, ToolTip) { LastAccessed = LastAccessed } ;
	}
}
}
