using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GarreLix.Documents.Models;
using System.IO;
using System.Diagnostics;

namespace GarreLix.Documents.Converters
{
    public class ImageValueConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            #region Load from resource
            {
                if (value is string)
                {
                    var uri = value as string;
                    // Strings without this prefix skip the resource lookup and fall through to
                    // return null.
                    if (uri.StartsWith("res://"))
                    {
                        var extension = parameter as string;
                        var baseName = uri.Substring("res://".Length);
                        var resourceName =
                            extension.Substring(extension.LastIndexOf("/") +
                                                1); //name of file that contained in resources
                        baseName = baseName + "." + extension.Substring(0, extension.LastIndexOf("/"));
                        ResourceManager manager;
                        // Managers are cached by full base name, so each resource set is opened
                        // once and reused across calls and instances.
                        if (!Resources.TryGetValue(baseName, out manager))
                        {
                            manager = new ResourceManager(baseName, Assembly.GetEntryAssembly());
                            Resources.Add(baseName, manager);
                        }
                        // A missing resource name yields null, which is returned as no image.
                        var resources = (byte[])manager.GetObject(resourceName);

                        if (resources == null)
                            return null;
                        // ImageSourceConverter decodes the raw bytes into an ImageSource. A decode
                        // failure is logged, and null is returned.
                        var convert = new ImageSourceConverter();
                        try
                        {
                            //We know that in resource we have have a byte array so
                            //here we actually converting it from the bytes that make up the image, 
                            //back into an image.  
                            return convert.ConvertFrom(null, null, resources);
                        }
                        catch (Exception ex)
                        {
                            Debug.Write(ex.Message);
                            return null;
                        }
                    }
                    return null;
                }
            }
            #endregion

            #region Load from ContentNode
            {
                if (value is ContentNode)
                {
                    var convert = new ImageSourceConverter();
                    // This ContentNode is remembered so ConvertBack can write into it.
                    // ConvertBack always uses the last ContentNode this instance converted.
                    _imageFileInfo = value as ContentNode;

                    // Internal nodes carry the image bytes in Data; external nodes are loaded from
                    // SourceUri instead.
                    if (!_imageFileInfo.IsExternal)
                    {
                        try
                        {
                            if (_imageFileInfo.Data == null)
                                return null;
                            else
                                return convert.ConvertFrom(null, null, _imageFileInfo.Data);
                        }
                        catch (Exception ex)
                        {
                            Debug.Write(ex.Message);
                            return null;
                        }
                    }
                    else
                    {
                        try
                        {
                            // SourceUri is the file or URI the node settings name.
                            Uri uri = new Uri(_imageFileInfo.SourceUri);

                            // Non-file URIs, such as http, are handed to BitmapImage unchecked; a
                            // file URI is used only when the file exists, otherwise null is
                            // returned.
                            if (!uri.IsFile || File.Exists(uri.LocalPath))
                            {
                                BitmapImage image = new BitmapImage();

                                // UriSource must be set between BeginInit and EndInit, since the
                                // image is set up from it when EndInit runs.
                                image.BeginInit();
                                image.UriSource = uri;
                                image.EndInit();
                                return image;
                            }
                            else
                                return null;
                        }
                        catch (Exception ex)
                        {
                            Debug.Write(ex.Message);
                            return null;
                        }
                    }
                }
            }
            #endregion

            // Reached for null and for any type other than string or ContentNode.
            Debug.Write("Image converter: value type [" + (value == null ? "null" : value.GetType().FullName) + "] has no handler.");
            return null;
        }

        ContentNode _imageFileInfo = null;
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // When no node has been seen, or the node is external, nothing is encoded and the node
            // is returned unchanged.
            if (_imageFileInfo != null && !_imageFileInfo.IsExternal)
            {
                BitmapEncoder encoder;
                var extension = _imageFileInfo.MimeType;

                // Keeps the subtype after the slash, so "image/jpeg" becomes "jpeg". Without a
                // slash, IndexOf gives -1 and the whole string is kept.
                extension = extension.Substring(extension.IndexOf('/') + 1);

                switch (extension)
                {
                    case "png":
                        encoder = new PngBitmapEncoder();
                        break;
                    case "gif":
                        encoder = new GifBitmapEncoder();
                        break;
                    case "jpeg":
                        encoder = new JpegBitmapEncoder();
                        break;
                    case "tiff":
                        encoder = new TiffBitmapEncoder();
                        break;
                    case "bmp":
                        encoder = new BmpBitmapEncoder();
                        break;
                    // Any unlisted subtype, such as "x-icon" or "jpg", is saved as PNG.
                    default:
                        encoder = new PngBitmapEncoder();
                        break;
                }
                // The bitmap is encoded as a single frame.
                encoder.Frames.Add(BitmapFrame.Create(value as BitmapSource));
                var stream = new MemoryStream();
                encoder.Save(stream);

                // The encoded bytes replace the node's Data through its DataProperty.
                _imageFileInfo.SetValue(ContentNode.DataProperty, stream.ToArray());
            }
            return _imageFileInfo;
        }

        /// <summary>
        /// Static, so the cache is shared by every converter instance for the life of the process.
        /// </summary>
        private static Dictionary<string, ResourceManager> Resources = new Dictionary<string, ResourceManager>();
    }
}
