/*
 * Abstract base for property sheets shown in a property grid, holding a caption, a lazily created
 * map of child sheets keyed by container type, and optional validator rules.
 */
using System;
namespace GarreLix.UIControls
{
using System.Collections.Generic;
using System.Runtime.Serialization;

/// <summary>
/// Your collection items should inherit from this base class
/// </summary>
[DataContract(Name = "PropertySheet")]
[PropertyGridExpand]
public abstract class PropertySheet
{

	public abstract string DisplayName { get; }
	
	private string caption;

	public string Caption {
		get => caption ;
		set => caption = value ;
	}
	
	public Dictionary<Containers.ContainerType,PropertySheet> Children
	{
		get
		{
			// Created on first read, so callers never see null unless null was assigned through
			// the setter.
			if (children == null) children = new Dictionary<Containers.ContainerType,PropertySheet>() ;
			return children ;
		}
		set
		{
			children = value ;
		}
	}
	public virtual  PropertySheet CreateNewCopy()
	{
		throw new InvalidOperationException("'CreateNewCopy' method should be implemented in a concrete class") ;
	}
	private Dictionary<Containers.ContainerType,PropertySheet> children = null ;
	public List<Containers.PropertyValidator> Rules = null ;
	protected PropertySheet()
	{

	}
} // end class
} // end ns
