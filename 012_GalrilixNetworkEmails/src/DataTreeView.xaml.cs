namespace Galrilix.Network.Emails
{
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// Selects the template for the items of the suggestion list.
	/// </summary>
	public class MatchOptionTemplateSelector : System.Windows.Controls.DataTemplateSelector
	{
		/// <summary>
		/// String items get the wait template and all other items get the match template. Without a
		/// main window no template is chosen, and FindResource throws if a key is missing.
		/// </summary>
		public override System.Windows.DataTemplate SelectTemplate( object item, System.Windows.DependencyObject container )
		{
			Window window = Application.Current.MainWindow;
			if( window != null )
			{
				return item is string ? window.FindResource( "WaitTemplate" ) as DataTemplate : window.FindResource( "MatchOptItemTemplate" ) as DataTemplate;
			}
			return null;
		}
	}
}
