using System;
using System.IO;
using System.Windows.Data;

namespace GarreLix.Documents.Converters
{
	/// <summary>
	/// The URI of a media file: the parameter is the escaped file name or URI ("'" written as
	/// "_squote_"), the value the escaped root folder that a relative name is taken from
	/// (ReaderHost.ImagesUri, AudiosUri, VideosUri).
	/// </summary>
	public class MediaUriConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			string source = Uri.UnescapeDataString((parameter as string ?? "").Replace("_squote_", "'"));
			Uri uri;
			if (Uri.TryCreate(source, UriKind.Absolute, out uri))
				return uri;
			string root = Uri.UnescapeDataString(value as string ?? "");
			return new Uri(Path.GetFullPath(Path.Combine(root, source)));
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
