using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace GarreLix.FileSystem.VShell.Models
{
	/// <summary>
	/// The action a node's menu entry takes on the set it stands for.
	/// </summary>
	public enum CRUD_Action
	{
		Set,
	}
}
