/*
 * Generic list that also holds an optional paged-list container reference.
 */
namespace GarreLix.UIControls
{
using System.Collections.Generic;
public class ItemList<T> : List<T>
{
	public Containers.PagedList Container = null ;
	public ItemList()
	{
	}
}
} // end ns
