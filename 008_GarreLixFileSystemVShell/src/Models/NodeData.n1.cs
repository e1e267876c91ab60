using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace GarreLix.FileSystem.VShell.Models
{
	/// <summary>
	/// The view data of a node set (FileNode.Data) that the node set view shows in its detail panel: the set's
	/// name, its view options and the option chosen; Changed runs when the chosen option changes (the view
	/// hooks it while it shows the set).
	/// </summary>
	public class NodeData : INotifyPropertyChanged
	{
		FilterOption _currentOption = null;

		public event PropertyChangedEventHandler PropertyChanged;

		public string Name { get; set; }

		public ObservableCollection<FilterOption> Options { get; } = new ObservableCollection<FilterOption>();

		public FilterOption CurrentOption
		{
			get { return _currentOption; }
			set
			{
				if (_currentOption == value) return;
				_currentOption = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("CurrentOption"));
				if (Changed != null)
					Changed();
			}
		}

		public Action Changed { get; set; }
	}
}
