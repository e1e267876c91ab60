using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.Models
{
	/// <summary>
	/// The view data of a node set (FileNode.Data) that the node set view shows in its detail panel: the set's
	/// name and title, its view options and the option chosen, the filter applied to it (ActiveFilter, a parsed
	/// filter of the view layer); Changed runs when the chosen option or the filter changes (the view hooks it
	/// while it shows the set).
	/// </summary>
	public class NodeData : INotifyPropertyChanged
	{
		FilterOption _currentOption = null;

		public event PropertyChangedEventHandler PropertyChanged;

		__1613773853 _activeFilter = null;

		public string Name { get; set; }

		/// <summary>
		/// The title the view shows for the set: its own, else its name.
		/// </summary>
		public string Title
		{
			get { return _title ?? Name; }
			set { _title = value; }
		}
		string _title = null;

		public __1613773853 ActiveFilter
		{
			get { return _activeFilter; }
			set
			{
				if (_activeFilter == value) return;
				_activeFilter = value;
				Raise("ActiveFilter");
			}
		}

		public void ClearFilter()
		{
			ActiveFilter = null;
		}

		/// <summary>
		/// The text a filter is shown by (its display text); empty for none.
		/// </summary>
		public string DescribeFilter(__1613773853 filter)
		{
			return filter == null ? "" : filter.DisplayText;
		}

		/// <summary>
		/// Back to the set's first view: no option chosen and no filter.
		/// </summary>
		public void Reset()
		{
			_currentOption = null;
			_activeFilter = null;
			Raise("CurrentOption");
			Raise("ActiveFilter");
		}

		public ObservableCollection<FilterOption> Options { get; } = new ObservableCollection<FilterOption>();

		public FilterOption CurrentOption
		{
			get { return _currentOption; }
			set
			{
				if (_currentOption == value) return;
				_currentOption = value;
				Raise("CurrentOption");
			}
		}

		private void Raise(string name)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
			if (Changed != null)
				Changed();
		}

		public Action Changed { get; set; }
	}
}
