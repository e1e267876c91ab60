using System.Windows;

namespace GarreLix.FileSystem.VShell.Models
{
	/// <summary>
	/// The context the shell's nodes and plug-in entries are shown in: the node active in it (whose kind the
	/// nodes' child lists and relative paths follow) and the entry chosen in it (ShellEntry.IsActive sets it).
	/// </summary>
	public partial class ShellContext : DependencyObject
	{
		public static readonly DependencyProperty ActiveNodeProperty =
			DependencyProperty.Register("ActiveNode", typeof(TreeNodeBase), typeof(ShellContext), new UIPropertyMetadata(null));

		public static readonly DependencyProperty SelectedEntryProperty =
			DependencyProperty.Register("SelectedEntry", typeof(DependencyObject), typeof(ShellContext), new UIPropertyMetadata(null));

		public static readonly DependencyProperty IsEntrySelectedProperty =
			DependencyProperty.Register("IsEntrySelected", typeof(bool), typeof(ShellContext), new UIPropertyMetadata(false));

		public TreeNodeBase ActiveNode
		{
			get { return (TreeNodeBase)GetValue(ActiveNodeProperty); }
			set { SetValue(ActiveNodeProperty, value); }
		}

		/// <summary>
		/// The ShellEntry chosen. Typed as its base, DependencyObject, since ShellEntry stays out of the build
		/// until the 008 cluster comes in whole (our choice).
		/// </summary>
		public DependencyObject SelectedEntry
		{
			get { return (DependencyObject)GetValue(SelectedEntryProperty); }
			set { SetValue(SelectedEntryProperty, value); }
		}

		public bool IsEntrySelected
		{
			get { return (bool)GetValue(IsEntrySelectedProperty); }
			set { SetValue(IsEntrySelectedProperty, value); }
		}
	}
}
