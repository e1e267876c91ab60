/*
 * Describes the mutable state passed through a transform: locale, path, content, current XML node,
 * parameters and warning and error lists, with only Label read-only.
 */
using System.Xml;
using GarreLix.Resources.Shared;
using System.Collections;

namespace GarreLix.Code.Transform
{
    public interface ITransformContext
    {
        string Label { get; }
        GarreLix.Code.Globalization.LocaleInfo Locale { get; set; }
        string Path { get; set; }
        string Content { get; set; }
        ArrayList Warnings { get; set; }
        ArrayList Errors { get; set; }
        XmlNode Node { get; set; }
        Hashtable Parameters { get; set; }
    }
}
