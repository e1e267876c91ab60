using System.Collections.ObjectModel;
using System.ComponentModel;

namespace GarreLix.FileSystem.VShell.Models
{
	/// <summary>
	/// One page of a shell node's set (DispatchedOperation.Pages): its nodes, its place, and whether it is the
	/// page shown now (IsCurrent; the notes and saved-file lists make their first page current). Not 005's
	/// PageItem (an item of ColumnLayouts' pages over one DataEntry record): the shell's nodes name this one.
	/// </summary>
	public class PageItem : INotifyPropertyChanged
	{
		bool _isCurrent = false;
		bool _isSelected = false;
		bool _isExpanded = false;

		public event PropertyChangedEventHandler PropertyChanged;

		public ObservableCollection<TreeNodeBase> Items { get; } = new ObservableCollection<TreeNodeBase>();

		public string Name { get; set; }

		public int Index { get; set; }

		/// <summary>
		/// A page is read with its set, so it is populated once it has its nodes' set read.
		/// </summary>
		public virtual bool IsPopulated { get { return true; } }

		public bool IsCurrent
		{
			get { return _isCurrent; }
			set { if (_isCurrent != value) { _isCurrent = value; Raise("IsCurrent"); } }
		}

		public bool IsSelected
		{
			get { return _isSelected; }
			set { if (_isSelected != value) { _isSelected = value; Raise("IsSelected"); } }
		}

		public bool IsExpanded
		{
			get { return _isExpanded; }
			set { if (_isExpanded != value) { _isExpanded = value; Raise("IsExpanded"); } }
		}

		protected void Raise(string name)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}
	}
}
