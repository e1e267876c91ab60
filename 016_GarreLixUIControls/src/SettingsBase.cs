using System;
namespace GarreLix.UIControls
{
using System.Runtime.Serialization;

/// <summary>
/// Base of the editable settings classes: a PropertySheet (named by DisplayName) copied by Clone.
/// </summary>
[DataContract(Name = "SettingsBase")]
public abstract class SettingsBase : PropertySheet
{
	/// <summary>
	/// Concrete settings must override this; the base always throws.
	/// </summary>
	public virtual SettingsBase Clone()
	{
		throw new InvalidOperationException("'Clone' method should be implemented in a concrete class") ;
	}

	public override PropertySheet CreateNewCopy() => Clone();
}

/// <summary>
/// The same base under its other name, copied by a Clone that returns this type.
/// </summary>
[DataContract(Name = "PropertyContainer")]
public abstract class PropertyContainer : PropertySheet
{
	/// <summary>
	/// Concrete settings must override this; the base always throws.
	/// </summary>
	public virtual PropertyContainer Clone()
	{
		throw new InvalidOperationException("'Clone' method should be implemented in a concrete class") ;
	}

	public override PropertySheet CreateNewCopy() => Clone();
}
}
