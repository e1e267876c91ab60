using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace GarreLix.FileSystem.VShell.Models
{
	/// <summary>
	/// What a shell node's menus and toolbar list (VShellNode's FileMenuItems, ToolbarItems, ActionMenuItems
	/// ...): a labelled command with its parameter and icon, a group of child commands, or an entry that stands
	/// for one of the node's sets (Target) with the action it takes on it (Type).
	/// </summary>
	public class RibbonCommandViewModel : DependencyObject
	{
		public static readonly DependencyProperty LabelProperty =
			DependencyProperty.Register("Label", typeof(string), typeof(RibbonCommandViewModel), new UIPropertyMetadata(null));

		public static readonly DependencyProperty ToolTipProperty =
			DependencyProperty.Register("ToolTip", typeof(string), typeof(RibbonCommandViewModel), new UIPropertyMetadata(null));

		public static readonly DependencyProperty IconProperty =
			DependencyProperty.Register("Icon", typeof(string), typeof(RibbonCommandViewModel), new UIPropertyMetadata(null));

		public RibbonCommandViewModel()
			: this(false)
		{
		}

		/// <summary>
		/// isSplit: whether the entry is a split button (a command of its own besides its children's).
		/// </summary>
		public RibbonCommandViewModel(bool isSplit)
		{
			IsSplit = isSplit;
			Children = new ObservableCollection<RibbonCommandViewModel>();
		}

		public bool IsSplit { get; private set; }

		public string Label
		{
			get { return (string)GetValue(LabelProperty); }
			set { SetValue(LabelProperty, value); }
		}

		public string ToolTip
		{
			get { return (string)GetValue(ToolTipProperty); }
			set { SetValue(ToolTipProperty, value); }
		}

		/// <summary>
		/// The icon's image source (a pack URI text, which WPF's image bindings convert); Images.IconHelper sets it.
		/// </summary>
		public string Icon
		{
			get { return (string)GetValue(IconProperty); }
			set { SetValue(IconProperty, value); }
		}

		public ICommand Command { get; set; }

		public object Parameter { get; set; }

		public ObservableCollection<RibbonCommandViewModel> Children { get; private set; }

		public CRUD_Action Type { get; set; }

		public object Target { get; set; }
	}
}
