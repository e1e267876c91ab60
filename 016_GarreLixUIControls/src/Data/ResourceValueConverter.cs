/*
 * Converts values to and from text for UI properties, and turns strings that carry a resource
 * prefix into localized text. ParseFromString and Serialize mirror each other. Each chooses a
 * branch by exact Type equality: hand-written formats for colors, points, sizes, matrices and dash
 * styles, WPF type converters for layout and font types, recursion for Nullable<T>, and a Parse or
 * Serialize method found by reflection for other types. Both color branches share the lazily built
 * NamedBrushes table, so a color with a name is written as a name that parsing accepts. Resource
 * lookup searches the entry assembly's resources before this library's own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Media;
using System.Drawing;
using System.Reflection;

namespace GarreLix.UIControls.Data
{
    /// <summary>
    /// Holds no instance state; the only shared state is the mutable ResourcePrefix field and the
    /// brush table cached in the brushes field.
    /// </summary>
    public static class ResourceValueConverter
    {
        /// <summary>
        /// Public and writable, and read at call time by all three resource methods. Reassigning it
        /// changes which strings count as references and how many leading characters
        /// LoadResourceString strips.
        /// </summary>
        public static string ResourcePrefix = "[res:]";

        /// <summary>
        /// Returns false for null or empty text. Otherwise it is true only when the text begins
        /// with ResourcePrefix, and the comparison is case-sensitive.
        /// </summary>
        public static bool IsResourceReference(string value)
        {
            return (!string.IsNullOrEmpty(value) && value.StartsWith(ResourcePrefix));
        }

        /// <summary>
        /// The return value reports only whether the prefix was present, not whether a resource was
        /// found. The value is replaced whenever the prefix matches. If no resource has that id,
        /// LoadResourceString returns the same prefixed text, or an empty string when there is no
        /// entry assembly.
        /// </summary>
        public static bool TryResolveResourceReference(ref string value)
        {
            // Uses the same test as IsResourceReference, so both methods agree on what counts as a
            // reference.
            bool bl = (!string.IsNullOrEmpty(value) && value.StartsWith(ResourcePrefix));
            if (bl) value = LoadResourceString(value);
            return bl;
        }

        /// <summary>
        /// Precondition: resid starts with ResourcePrefix. The first ResourcePrefix.Length
        /// characters are cut off without checking, so "[res:]Title" looks up "Title".
        /// </summary>
        public static string LoadResourceString(string resid)
        {
            string resourceId = resid.Substring(ResourcePrefix.Length);
            // When there is no entry assembly, this returns an empty string at once and skips this
            // library's own resources as well.
            var asm = Assembly.GetEntryAssembly();
            if (asm == null) return "";
            string[] resources = asm.GetManifestResourceNames();

            foreach (string ns in resources)
            {
                // Builds the base name ResourceManager expects by cutting the ".resources" suffix,
                // so "App.Strings.resources" becomes "App.Strings". Every manifest name is treated
                // as if it ended with that suffix.
                string basename = ns.Substring(0, ns.Length - ".resources".Length);
                var rm = new System.Resources.ResourceManager(basename, asm);
                // Manifest streams that do not load as resource sets throw from GetString. The
                // empty catch skips them so the search moves on to the next name.
                try
                {
                    string result = rm.GetString(resourceId);
                    // The first non-null match wins, in the order GetManifestResourceNames lists
                    // the names, so an id defined in two resource sets resolves to the earlier
                    // one.
                    if (result != null) return result;
                }
                catch { }
            }
            // Falls back to this library's generated Resources class. A missing id, or an
            // exception from the lookup, returns the original prefixed text, so callers still get
            // something to display.
            try { string result = global::GarreLix.UIControls.Properties.Resources.ResourceManager.GetString(resourceId); return result != null ? result : resid; }
            catch { return resid; }
        }

        /// <summary>
        /// The contract is either success true with a typed value, or success false with null.
        /// Exceptions from any branch are caught below and do not reach the caller. Because
        /// branches compare types with ==, a derived type does not reach its base type's branch.
        /// For example, typeof(SolidColorBrush) skips the Brush branch and goes to the reflection
        /// fallback.
        /// </summary>
        public static object ParseFromString(Type type, string value, out bool success)
        {
            
            try
            {
                // Starts as true so that branches which return a value need not set it. Failing
                // branches set it to false and then either return null themselves or fall through
                // to the shared tail at the end.
                success = true;
                if (type == typeof(string))
                    return value;
                // These primitive Parse overloads use the thread's current culture and throw on
                // bad text, which the outer catch turns into failure. So "1.5" as a double depends
                // on culture, unlike the Point, Size and Matrix branches, which use
                // InvariantCulture.
                if (type == typeof(bool))
                    return bool.Parse(value);
                else if (type == typeof(int))
                    return int.Parse(value);
                else if (type == typeof(uint))
                    return uint.Parse(value);
                else if (type == typeof(short))
                    return short.Parse(value);
                else if (type == typeof(ushort))
                    return ushort.Parse(value);
                else if (type == typeof(long))
                    return long.Parse(value);
                else if (type == typeof(ulong))
                    return ulong.Parse(value);
                else if (type == typeof(float))
                    return float.Parse(value);
                else if (type == typeof(double))
                    return double.Parse(value);
                else if (type == typeof(decimal))
                    return decimal.Parse(value);
                else if (type == typeof(DateTime))
                    return DateTime.Parse(value);
                else if (type == typeof(Guid))
                {
                    // The Guid constructor throws on malformed text, and that exception lands in
                    // the outer catch.
                    return new Guid(value);
                }
                else if (type == typeof(System.Drawing.Color))
                {
                    // Null or empty text yields an empty Color, which counts as success. Serialize
                    // maps an IsEmpty color back to "", so the round trip holds.
                    if (string.IsNullOrEmpty(value)) return new System.Drawing.Color();
                    SolidColorBrush brush;
                    // Looks the name up with exact case, because the dictionary uses the default
                    // comparer: "Red" matches but "red" falls through to the hex pattern and
                    // fails. The ARGB channels are copied from the brush's WPF color.
                    if (ResourceValueConverter.NamedBrushes.TryGetValue(value, out brush)) return System.Drawing.Color.FromArgb(brush.Color.A, brush.Color.R, brush.Color.G, brush.Color.B);

                    // Accepts "#RRGGBB" or "#AARRGGBB" in any letter case, after trimming. For
                    // example, "#80FF0000" gives t="80" and c="FF0000".
                    var m = System.Text.RegularExpressions.Regex.Match(value.Trim(), @"^\#(?<t>[0-9a-f]{2})?(?<c>[0-9a-f]{6})$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    if (m.Success)
                    {
                        byte transparency;
                        // Group t is optional. When it captured nothing, alpha defaults to fully
                        // opaque, so "#00FF00" gives A=255, R=0, G=255, B=0.
                        if (m.Groups["t"] != null && m.Groups["t"].Captures.Count > 0) transparency = byte.Parse(m.Groups["t"].Value, System.Globalization.NumberStyles.AllowHexSpecifier);
                        else transparency = 0xff;
                        // Group c always has six hex digits, so each pair of characters becomes
                        // one channel byte in R, G, B order.
                        byte r = byte.Parse(m.Groups["c"].Value.Substring(0, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                        byte g = byte.Parse(m.Groups["c"].Value.Substring(2, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                        byte b = byte.Parse(m.Groups["c"].Value.Substring(4, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                        return System.Drawing.Color.FromArgb(transparency, r, g, b);
                    }
                    else
                        success = false;
                }
                else if (type == typeof(System.Windows.Media.Color))
                {
                    SolidColorBrush brush;
                    // Unlike the Drawing.Color branch, there is no empty-text shortcut. Empty text
                    // fails both the name lookup and the pattern and so reports failure. Null
                    // makes TryGetValue throw, and the outer catch handles that.
                    if (ResourceValueConverter.NamedBrushes.TryGetValue(value, out brush)) return brush.Color;

                    // Uses the same pattern and the same defaulting of alpha to opaque as the
                    // Drawing.Color branch, but builds a WPF Color directly.
                    var m = System.Text.RegularExpressions.Regex.Match(value.Trim(), @"^\#(?<t>[0-9a-f]{2})?(?<c>[0-9a-f]{6})$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    if (m.Success)
                    {
                        byte transparency;
                        if (m.Groups["t"] != null && m.Groups["t"].Captures.Count > 0) transparency = byte.Parse(m.Groups["t"].Value, System.Globalization.NumberStyles.AllowHexSpecifier);
                        else transparency = 0xff;
                        byte r = byte.Parse(m.Groups["c"].Value.Substring(0, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                        byte g = byte.Parse(m.Groups["c"].Value.Substring(2, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                        byte b = byte.Parse(m.Groups["c"].Value.Substring(4, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                        return System.Windows.Media.Color.FromArgb(transparency, r, g, b);
                    }
                    else
                        success = false;
                }
                else if (type == typeof(System.Windows.Media.FontFamily))
                {
                    return new System.Windows.Media.FontFamily(value);
                }
                else if (type == typeof(System.Drawing.FontFamily))
                {
                    return new System.Drawing.FontFamily(value);
                }
                else if (type == typeof(System.Windows.Thickness))
                {
                    // Parsing follows WPF's own converter rules, such as one, two or four
                    // comma-separated lengths. Its exceptions go to the outer catch.
                    var converter = new System.Windows.ThicknessConverter();
                    return converter.ConvertFromString(value);
                }
                else if (type == typeof(System.Windows.Media.Brush))
                {
                    // BrushConverter accepts color names and hex forms, among others. Only the
                    // exact type Brush reaches this branch.
                    var converter = new System.Windows.Media.BrushConverter();
                    return converter.ConvertFromString(value);
                }
                else if (type == typeof(System.Windows.FontStyle))
                {
                    var converter = new System.Windows.FontStyleConverter();
                    return converter.ConvertFromString(value);
                }
                else if (type == typeof(System.Windows.FontWeight))
                {
                    var converter = new System.Windows.FontWeightConverter();
                    return converter.ConvertFromString(value);
                }
                else if (type == typeof(System.Windows.FontStretch))
                {
                    var converter = new System.Windows.FontStretchConverter();
                    return converter.ConvertFromString(value);
                }
                else if (type == typeof(System.Windows.FigureLength))
                {
                    var converter = new System.Windows.FigureLengthConverter();
                    return converter.ConvertFromString(value);
                }
                else if (type == typeof(System.Windows.GridLength))
                {
                    // GridLengthConverter accepts forms such as "Auto", "*", "2*" or a plain
                    // number.
                    var converter = new System.Windows.GridLengthConverter();
                    return converter.ConvertFromString(value);
                }
                else if (type == typeof(System.Windows.Media.DashStyle))
                {
                    var strValue = value;
                    // The five named styles are matched by exact, case-sensitive text and return
                    // the shared DashStyles instances. Serialize depends on those same instances
                    // to write the names back.
                    switch (strValue)
                    {
                        case "Solid": return System.Windows.Media.DashStyles.Solid;
                        case "Dash": return System.Windows.Media.DashStyles.Dash;
                        case "Dot": return System.Windows.Media.DashStyles.Dot;
                        case "DashDot": return System.Windows.Media.DashStyles.DashDot;
                        case "DashDotDot": return System.Windows.Media.DashStyles.DashDotDot;
                    }
                    // Any other text is read as a list of dash lengths. For example, "2 1" or
                    // "2,1" gives dashes [2, 1]. Empty text yields an empty dash list and still
                    // succeeds. Null throws in Split and reports failure.
                    double lendas = 0;
                    string[] lens = value.Split(",; ".ToCharArray());
                    var dds = new List<double>();
                    foreach (var d in lens)
                    {
                        if (string.IsNullOrEmpty(d)) continue;
                        // Uses InvariantCulture, so the decimal mark is '.'. A comma can never act
                        // as a thousands separator here because Split has already consumed it.
                        if (!double.TryParse(d.Trim(), System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out lendas))
                        {
                            success = false; return null;
                        }
                        dds.Add(lendas);
                    }
                    // The offset is always 0, which matches Serialize, since it writes no offset.
                    return new System.Windows.Media.DashStyle(dds, 0);
                }
                else if (type == typeof(System.Windows.Point))
                {
                    // Strips brackets and spaces from both ends, then splits on comma, semicolon
                    // or space. "(3.5, 4)" becomes "3.5, 4" and then ["3.5", "", "4"] before
                    // blanks are dropped.
                    string[] nds = value.Trim(" ()[]{}".ToCharArray()).Split(",; ".ToCharArray());
                    nds = nds.Where(d => d.Trim() != "").ToArray();
                    // Exactly two numbers are required, so "1,2,3" or a single number reports
                    // failure.
                    if (nds.Length != 2) { success = false; return null; }
                    var point = new System.Windows.Point();
                    double parsed;
                    // Success is reassigned from each TryParse, so a bad X or Y returns null with
                    // success false.
                    success = double.TryParse(nds[0], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out parsed);
                    if (!success) return null;
                    point.X = parsed;
                    success = double.TryParse(nds[1], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out parsed);
                    if (!success) return null;
                    point.Y = parsed;
                    return point;
                }
                else if (type == typeof(System.Windows.Media.PointCollection))
                {
                    var converter = new System.Windows.Media.PointCollectionConverter();
                    try
                    {
                        // PointCollectionConverter reads text such as "0,0 10,0 10,10". Its own
                        // exceptions are caught here and report failure without reaching the outer
                        // catch.
                        return converter.ConvertFromString(value.Trim()) as System.Windows.Media.PointCollection;
                    }
                    catch { success = false; return null; }
                }
                else if (type == typeof(System.Windows.Size))
                {
                    // Reads the size the same way as the Point branch. Negative numbers make the
                    // Size setters throw, and the outer catch turns that into failure.
                    string[] nds = value.Trim(" ()[]{}".ToCharArray()).Split(",; ".ToCharArray());
                    nds = nds.Where(d => d.Trim() != "").ToArray();
                    if (nds.Length != 2) { success = false; return null; }
                    var size = new System.Windows.Size();
                    double parsed;
                    success = double.TryParse(nds[0], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out parsed);
                    if (!success) return null;
                    size.Width = parsed;
                    success = double.TryParse(nds[1], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out parsed);
                    if (!success) return null;
                    size.Height = parsed;
                    return size;
                }
                else if (type == typeof(System.Windows.Media.Matrix))
                {
                    // Rows are split on '\n' only. Each row is trimmed below, so the "\r\n"
                    // endings Serialize writes still parse.
                    string[] nds = value.Trim(" ()[]{}".ToCharArray()).Split(new char[] { '\n' });
                    nds = nds.Where(d => d.Trim() != "").ToArray();
                    // Exactly three non-blank rows are required. The trailing empty piece after
                    // Serialize's final line break is removed by the filter.
                    if (nds.Length != 3) { success = false; return null; }
                    var matrix = new System.Windows.Media.Matrix();
                    for (int index = 0; index < nds.Length; index++)
                    {
                        string[] cells = nds[index].Trim().Split(" \t,;".ToCharArray());
                        cells = cells.Where(d => d.Trim() != "").ToArray();
                        // Each row may have two or three cells, but only the first two are read.
                        // The third column (0, 0, 1 in Serialize's output) is ignored.
                        if (cells.Length != 2 && cells.Length != 3) { success = false; return null; }
                        double parsed;
                        success = double.TryParse(cells[0], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out parsed);
                        if (!success) return null;
                        // Row 0 supplies M11 and M12, row 1 supplies M21 and M22, and row 2
                        // supplies OffsetX and OffsetY.
                        if (index == 0) matrix.M11 = parsed;
                        else if (index == 1) matrix.M21 = parsed;
                        else if (index == 2) matrix.OffsetX = parsed;

                        success = double.TryParse(cells[1], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out parsed);
                        if (!success) return null;
                        if (index == 0) matrix.M12 = parsed;
                        else if (index == 1) matrix.M22 = parsed;
                        else if (index == 2) matrix.OffsetY = parsed;
                    }
                    // For example, "1 0 0\n0 1 0\n10 20 1" gives the identity matrix translated by
                    // OffsetX=10 and OffsetY=20.
                    return matrix;
                }
                else if (type == typeof(Uri))
                {
                    var converter = new System.UriTypeConverter();
                    return converter.ConvertFromString(value);
                }
                else if (type.IsEnum)
                {
                    // Enum.Parse is case-sensitive here. It accepts member names, numeric text, or
                    // comma-separated names for flag enums, and throws into the outer catch
                    // otherwise.
                    return Enum.Parse(type, value);
                }
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    // Creating a Nullable<T> this way gives null. So null or empty text returns
                    // null with success still true.
                    var result = Activator.CreateInstance(type);
                    if (!string.IsNullOrEmpty(value))
                    {
                        var t = type.GetGenericArguments()[0];
                        // Recurses with the underlying type, and the inner call's success becomes
                        // this call's result. On failure, result stays null and success is false.
                        object converted = ParseFromString(t, value, out success);
                        if (success) result = converted;
                    }
                    return result;
                }
                else
                {
                    bool succeeded = false;
                    // The reflection fallback takes the first public method named Parse that has a
                    // single string parameter and returns exactly this type.
                    foreach (var methodInfo in type.GetMethods())
                    {
                        if (methodInfo.Name == "Parse")
                        {
                            if (methodInfo.GetParameters().Length == 1 && methodInfo.GetParameters()[0].ParameterType == typeof(string))
                            {
                                if (methodInfo.ReturnType == type)
                                {
                                    succeeded = true;
                                    System.Diagnostics.Debug.Write("Type of {" + type.Name + "} should be moved to the explicit list since it has a valid Parse method.");
                                    // Invokes with a null target, so the method is called as a
                                    // static. Whatever it throws is caught below.
                                    return methodInfo.Invoke(null, new object[] { value });
                                }
                            }
                        }
                    }
                    if (!succeeded)
                    {
                        // No usable Parse method was found. Control falls through to the shared
                        // tail, which returns null.
                        success = false;
                        System.Diagnostics.Debug.WriteLine(string.Format("Do not know how to parse a string representing Type [{0}], value expression {1}.", type.FullName, value));
                    }
                }
            }
            catch
            {
                // Every exception from any branch ends here, so a caller only ever sees success
                // false and null.
                System.Diagnostics.Debug.WriteLine(string.Format("A string expression '{0}' representing Type [{1}] is invalid.", value, type.FullName));
                success = false;
                return null;
            }
            // The shared tail is reached by the color branches when the pattern fails and by the
            // reflection fallback when no method is found.
            success = false;
            return null;
        }


        /// <summary>
        /// Mirrors ParseFromString branch for branch, and uses the same exact-type selection. A
        /// null value, and types it cannot handle, both produce "".
        /// </summary>
        public static string Serialize(Type type, object value)
        {
            if (value == null) return "";

            // ToString uses the current culture, matching the culture-dependent Parse calls in
            // ParseFromString.
            if (type == typeof(bool) || type == typeof(int) || type == typeof(uint) || type == typeof(short)
                    || type == typeof(ushort) || type == typeof(long) || type == typeof(ulong) || type == typeof(float)
                        || type == typeof(double) || type == typeof(decimal) || type == typeof(DateTime))
            {
                return value.ToString();
            }
            else if (type == typeof(string))
            {
                return value as string;
            }
            else if (type == typeof(System.Drawing.FontFamily))
            {
                return (value as System.Drawing.FontFamily).Name;
            }
            else if (type == typeof(System.Windows.Media.FontFamily))
            {
                return (value as System.Windows.Media.FontFamily).Source;
            }
            else if (type == typeof(Guid))
            {
                return ((Guid)value).ToString();
            }
            else if (type == typeof(System.Windows.Media.Color))
            {
                var color = (System.Windows.Media.Color)value;
                // Searches the named table by color value. When several names share the same ARGB,
                // only the first one enumerated is written, so the written name can differ from
                // the one that was parsed.
                var bs = ResourceValueConverter.NamedBrushes.Where(d => d.Value.Color == color).Select(d => d.Key).ToArray();
                string result;
                if (bs != null && bs.Length > 0)
                    result = bs[0];
                else
                    result = "#" + ToHex(color.A) + ToHex(color.R) + ToHex(color.G) + ToHex(color.B);

                return result;
            }
            else if (type == typeof(System.Drawing.Color))
            {
                var color = (System.Drawing.Color)value;
                // An empty Color serializes to "", which ParseFromString turns back into an empty
                // Color.
                if (color.IsEmpty) return "";

                // ColorsMatch compares all four channels across the two color types, so a Drawing
                // color gets a name only on an exact ARGB match.
                var bs = ResourceValueConverter.NamedBrushes.Where(d => ColorsMatch(color, d.Value.Color)).Select(d => d.Key).ToArray();
                string result;
                if (bs != null && bs.Length > 0)
                    result = bs[0];
                else
                    result = "#" + ToHex(color.A) + ToHex(color.R) + ToHex(color.G) + ToHex(color.B);

                return result;
            }
            else if (type == typeof(System.Windows.Thickness))
            {
                // Each WPF type below uses the same converter class that ParseFromString uses, so
                // the text it produces parses back.
                var converter = new System.Windows.ThicknessConverter();
                return converter.ConvertToString(value);
            }
            else if (type == typeof(System.Windows.Media.Brush))
            {
                var converter = new System.Windows.Media.BrushConverter();
                return converter.ConvertToString(value);
            }
            else if (type == typeof(System.Windows.FontStyle))
            {
                var converter = new System.Windows.FontStyleConverter();
                return converter.ConvertToString(value);
            }
            else if (type == typeof(System.Windows.FontWeight))
            {
                var converter = new System.Windows.FontWeightConverter();
                return converter.ConvertToString(value);
            }
            else if (type == typeof(System.Windows.FontStretch))
            {
                var converter = new System.Windows.FontStretchConverter();
                return converter.ConvertToString(value);
            }
            else if (type == typeof(System.Windows.FigureLength))
            {
                var converter = new System.Windows.FigureLengthConverter();
                return converter.ConvertToString(value);
            }
            else if (type == typeof(System.Windows.GridLength))
            {
                var converter = new System.Windows.GridLengthConverter();
                return converter.ConvertToString(value);
            }
            else if (type == typeof(System.Windows.Media.DashStyle))
            {
                var ds = value as System.Windows.Media.DashStyle;
                if (ds == null) return "";
                // These are reference comparisons with the shared DashStyles instances. A
                // separately built style with the same dashes is written as numbers instead.
                if (ds == System.Windows.Media.DashStyles.Dash) return "Dash";
                else if (ds == System.Windows.Media.DashStyles.DashDot) return "DashDot";
                else if (ds == System.Windows.Media.DashStyles.DashDotDot) return "DashDotDot";
                else if (ds == System.Windows.Media.DashStyles.Dot) return "Dot";
                else if (ds == System.Windows.Media.DashStyles.Solid) return "Solid";
                else
                {
                    // Writes the dash lengths separated by spaces in the invariant format. For
                    // example, [2, 1] gives "2 1". The offset is not written.
                    var s = "";
                    foreach (var d in ds.Dashes)
                    {
                        s += d.ToString(System.Globalization.CultureInfo.InvariantCulture) + " ";
                    }
                    return s.TrimEnd();
                }
            }
            else if (type == typeof(System.Windows.Point))
            {
                var point = (System.Windows.Point)value;
                // Uses "X,Y" with the invariant number format, so the text always has two parts.
                return point.X.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + point.Y.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (type == typeof(System.Windows.Media.PointCollection))
            {
                System.Windows.Media.PointCollectionConverter converter = new System.Windows.Media.PointCollectionConverter();
                // Produces text in the same form that PointCollectionConverter parses in the
                // matching ParseFromString branch.
                return converter.ConvertToString(value as System.Windows.Media.PointCollection);
            }
            else if (type == typeof(System.Windows.Size))
            {
                var size = (System.Windows.Size)value;
                // Writes "Width,Height" in the invariant format, for example "100,50", which the
                // Size parser splits back into two numbers.
                return size.Width.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + size.Height.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (type == typeof(System.Windows.Media.Matrix))
            {
                // Writes three rows, each ending in "\r\n". The identity matrix offset by (10, 20)
                // becomes "1 0 0", "0 1 0" and "10 20 1". The constant third column is ignored
                // when parsed.
                string result = "";
                var matrix = (System.Windows.Media.Matrix)value;
                result += matrix.M11.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + matrix.M12.ToString(System.Globalization.CultureInfo.InvariantCulture) + " 0" + "\r\n";
                result += matrix.M21.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + matrix.M22.ToString(System.Globalization.CultureInfo.InvariantCulture) + " 0" + "\r\n";
                result += matrix.OffsetX.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + matrix.OffsetY.ToString(System.Globalization.CultureInfo.InvariantCulture) + " 1" + "\r\n";
                return result;
            }
            else if (type == typeof(Uri))
            {
                var converter = new System.UriTypeConverter();
                return converter.ConvertToString(value);
            }
            else if (type.IsEnum)
            {
                // ToString writes the member name, or comma-separated names for combined flags,
                // which Enum.Parse reads back.
                return value.ToString();
            }
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                object v = null;
                var paramType = type.GetGenericArguments()[0];
                // A boxed Nullable<T> that has a value is boxed as the plain T, so this test
                // normally matches. The null case was already handled at the top.
                if (value.GetType() == paramType) v = value;
                else
                {
                    // Otherwise, HasValue is read through reflection, and an empty nullable is
                    // written as "".
                    bool hasValue = false;
                    foreach (System.Reflection.PropertyInfo piy in type.GetProperties())
                    { if (piy.Name == "HasValue") { hasValue = (bool)piy.GetValue(value, null); break; } }
                    if (!hasValue) return "";
                    foreach (System.Reflection.PropertyInfo piy in type.GetProperties())
                    { if (piy.Name == "Value") { v = (bool)piy.GetValue(value, null); break; } }
                }
                // Recurses with the underlying type, and returns "" when no inner value was
                // obtained.
                var y = Serialize(paramType, v);
                if (v != null)
                    return y;
                else return "";
            }
            else
            {
                // The reflection fallback takes the first public method named Serialize that takes
                // one parameter of exactly this type and returns string. It is invoked with a null
                // target, so the method is called as a static.
                foreach (var mi in type.GetMethods())
                {
                    if (mi.Name == "Serialize")
                    {
                        if (mi.GetParameters().Length == 1 && mi.GetParameters()[0].ParameterType == type)
                        {
                            if (mi.ReturnType == typeof(string))
                            {
                                return mi.Invoke(null, new object[] { value }) as string;
                            }
                        }
                    }
                }

                System.Diagnostics.Debug.WriteLine(string.Format("Do not know how to serialize a object representing Type [{0}], value expression {1}.", type.FullName, value));
                return "";
            }
        }

        /// <summary>
        /// Compares A, R, G and B one by one, because the Drawing and WPF color types cannot be
        /// compared directly.
        /// </summary>
        static bool ColorsMatch(System.Drawing.Color drawingColor, System.Windows.Media.Color mediaColor) { return (drawingColor.A == mediaColor.A && drawingColor.R == mediaColor.R && drawingColor.B == mediaColor.B && drawingColor.G == mediaColor.G); }
        /// <summary>
        /// Formats a byte as two uppercase hex digits, padding with a leading zero. For example, 10
        /// gives "a", then "A", then "0A".
        /// </summary>
        static string ToHex(byte value) { var s = value.ToString("x").ToUpper(); if (s.Length == 1) s = "0" + s; return s; }

        /// <summary>
        /// Known, named and system colors go through ColorTranslator.ToHtml. Any other color is
        /// written as "#RRGGBB" with alpha dropped, so FromArgb(128, 255, 0, 0) gives "#FF0000".
        /// </summary>
        public static string ToHtmlColor(System.Drawing.Color color)
        {
            if (color.IsKnownColor || color.IsNamedColor || color.IsSystemColor)
                return System.Drawing.ColorTranslator.ToHtml(color);
            string hcolor = "#";
            hcolor += ToHex(color.R);
            hcolor += ToHex(color.G);
            hcolor += ToHex(color.B);
            return hcolor;
        }

        /// <summary>
        /// Backing cache for NamedBrushes. It stays null until the property is first read.
        /// </summary>
        private static Dictionary<string, System.Windows.Media.SolidColorBrush> brushes = null;
        /// <summary>
        /// Shared by both color branches of ParseFromString (name to color) and Serialize (color to
        /// first matching name). Keys are case-sensitive.
        /// </summary>
        public static Dictionary<string, System.Windows.Media.SolidColorBrush> NamedBrushes
        {
            get
            {
                if (brushes == null)
                {
                    // The table is filled once, on first access, and each later read returns the
                    // same dictionary. Add throws on a duplicate key, so each name may appear only
                    // once.
                    brushes = new Dictionary<string, System.Windows.Media.SolidColorBrush>();
                    brushes.Add("AliceBlue", System.Windows.Media.Brushes.AliceBlue);
                    brushes.Add("AntiqueWhite", System.Windows.Media.Brushes.AntiqueWhite);
                    brushes.Add("Aqua", System.Windows.Media.Brushes.Aqua);
                    brushes.Add("Aquamarine", System.Windows.Media.Brushes.Aquamarine);
                    brushes.Add("Azure", System.Windows.Media.Brushes.Azure);
                    brushes.Add("Beige", System.Windows.Media.Brushes.Beige);
                    brushes.Add("Bisque", System.Windows.Media.Brushes.Bisque);
                    brushes.Add("Black", System.Windows.Media.Brushes.Black);
                    brushes.Add("BlanchedAlmond", System.Windows.Media.Brushes.BlanchedAlmond);
                    brushes.Add("Blue", System.Windows.Media.Brushes.Blue);
                    brushes.Add("BlueViolet", System.Windows.Media.Brushes.BlueViolet);
                    brushes.Add("Brown", System.Windows.Media.Brushes.Brown);
                    brushes.Add("BurlyWood", System.Windows.Media.Brushes.BurlyWood);
                    brushes.Add("CadetBlue", System.Windows.Media.Brushes.CadetBlue);
                    brushes.Add("Chartreuse", System.Windows.Media.Brushes.Chartreuse);
                    brushes.Add("Chocolate", System.Windows.Media.Brushes.Chocolate);
                    brushes.Add("Coral", System.Windows.Media.Brushes.Coral);
                    brushes.Add("CornflowerBlue", System.Windows.Media.Brushes.CornflowerBlue);
                    brushes.Add("Cornsilk", System.Windows.Media.Brushes.Cornsilk);
                    brushes.Add("Crimson", System.Windows.Media.Brushes.Crimson);
                    brushes.Add("Cyan", System.Windows.Media.Brushes.Cyan);
                    brushes.Add("DarkBlue", System.Windows.Media.Brushes.DarkBlue);
                    brushes.Add("DarkCyan", System.Windows.Media.Brushes.DarkCyan);
                    brushes.Add("DarkGoldenrod", System.Windows.Media.Brushes.DarkGoldenrod);
                    brushes.Add("DarkGray", System.Windows.Media.Brushes.DarkGray);
                    brushes.Add("DarkGreen", System.Windows.Media.Brushes.DarkGreen);
                    brushes.Add("DarkKhaki", System.Windows.Media.Brushes.DarkKhaki);
                    brushes.Add("DarkMagenta", System.Windows.Media.Brushes.DarkMagenta);
                    brushes.Add("DarkOliveGreen", System.Windows.Media.Brushes.DarkOliveGreen);
                    brushes.Add("DarkOrange", System.Windows.Media.Brushes.DarkOrange);
                    brushes.Add("DarkOrchid", System.Windows.Media.Brushes.DarkOrchid);
                    brushes.Add("DarkRed", System.Windows.Media.Brushes.DarkRed);
                    brushes.Add("DarkSalmon", System.Windows.Media.Brushes.DarkSalmon);
                    brushes.Add("DarkSeaGreen", System.Windows.Media.Brushes.DarkSeaGreen);
                    brushes.Add("DarkSlateBlue", System.Windows.Media.Brushes.DarkSlateBlue);
                    brushes.Add("DarkSlateGray", System.Windows.Media.Brushes.DarkSlateGray);
                    brushes.Add("DarkTurquoise", System.Windows.Media.Brushes.DarkTurquoise);
                    brushes.Add("DarkViolet", System.Windows.Media.Brushes.DarkViolet);
                    brushes.Add("DeepPink", System.Windows.Media.Brushes.DeepPink);
                    brushes.Add("DeepSkyBlue", System.Windows.Media.Brushes.DeepSkyBlue);
                    brushes.Add("DimGray", System.Windows.Media.Brushes.DimGray);
                    brushes.Add("DodgerBlue", System.Windows.Media.Brushes.DodgerBlue);
                    brushes.Add("Firebrick", System.Windows.Media.Brushes.Firebrick);
                    brushes.Add("FloralWhite", System.Windows.Media.Brushes.FloralWhite);
                    brushes.Add("ForestGreen", System.Windows.Media.Brushes.ForestGreen);
                    brushes.Add("Fuchsia", System.Windows.Media.Brushes.Fuchsia);
                    brushes.Add("Gainsboro", System.Windows.Media.Brushes.Gainsboro);
                    brushes.Add("GhostWhite", System.Windows.Media.Brushes.GhostWhite);
                    brushes.Add("Gold", System.Windows.Media.Brushes.Gold);
                    brushes.Add("Goldenrod", System.Windows.Media.Brushes.Goldenrod);
                    brushes.Add("Gray", System.Windows.Media.Brushes.Gray);
                    brushes.Add("Green", System.Windows.Media.Brushes.Green);
                    brushes.Add("GreenYellow", System.Windows.Media.Brushes.GreenYellow);
                    brushes.Add("Honeydew", System.Windows.Media.Brushes.Honeydew);
                    brushes.Add("HotPink", System.Windows.Media.Brushes.HotPink);
                    brushes.Add("IndianRed", System.Windows.Media.Brushes.IndianRed);
                    brushes.Add("Indigo", System.Windows.Media.Brushes.Indigo);
                    brushes.Add("Ivory", System.Windows.Media.Brushes.Ivory);
                    brushes.Add("Khaki", System.Windows.Media.Brushes.Khaki);
                    brushes.Add("Lavender", System.Windows.Media.Brushes.Lavender);
                    brushes.Add("LavenderBlush", System.Windows.Media.Brushes.LavenderBlush);
                    brushes.Add("LawnGreen", System.Windows.Media.Brushes.LawnGreen);
                    brushes.Add("LemonChiffon", System.Windows.Media.Brushes.LemonChiffon);
                    brushes.Add("LightBlue", System.Windows.Media.Brushes.LightBlue);
                    brushes.Add("LightCoral", System.Windows.Media.Brushes.LightCoral);
                    brushes.Add("LightCyan", System.Windows.Media.Brushes.LightCyan);
                    brushes.Add("LightGoldenrodYellow", System.Windows.Media.Brushes.LightGoldenrodYellow);
                    brushes.Add("LightGreen", System.Windows.Media.Brushes.LightGreen);
                    brushes.Add("LightGray", System.Windows.Media.Brushes.LightGray);
                    brushes.Add("LightPink", System.Windows.Media.Brushes.LightPink);
                    brushes.Add("LightSalmon", System.Windows.Media.Brushes.LightSalmon);
                    brushes.Add("LightSeaGreen", System.Windows.Media.Brushes.LightSeaGreen);
                    brushes.Add("LightSkyBlue", System.Windows.Media.Brushes.LightSkyBlue);
                    brushes.Add("LightSlateGray", System.Windows.Media.Brushes.LightSlateGray);
                    brushes.Add("LightSteelBlue", System.Windows.Media.Brushes.LightSteelBlue);
                    brushes.Add("LightYellow", System.Windows.Media.Brushes.LightYellow);
                    brushes.Add("Lime", System.Windows.Media.Brushes.Lime);
                    brushes.Add("LimeGreen", System.Windows.Media.Brushes.LimeGreen);
                    brushes.Add("Linen", System.Windows.Media.Brushes.Linen);
                    brushes.Add("Magenta", System.Windows.Media.Brushes.Magenta);
                    brushes.Add("Maroon", System.Windows.Media.Brushes.Maroon);
                    brushes.Add("MediumAquamarine", System.Windows.Media.Brushes.MediumAquamarine);
                    brushes.Add("MediumBlue", System.Windows.Media.Brushes.MediumBlue);
                    brushes.Add("MediumOrchid", System.Windows.Media.Brushes.MediumOrchid);
                    brushes.Add("MediumPurple", System.Windows.Media.Brushes.MediumPurple);
                    brushes.Add("MediumSeaGreen", System.Windows.Media.Brushes.MediumSeaGreen);
                    brushes.Add("MediumSlateBlue", System.Windows.Media.Brushes.MediumSlateBlue);
                    brushes.Add("MediumSpringGreen", System.Windows.Media.Brushes.MediumSpringGreen);
                    brushes.Add("MediumTurquoise", System.Windows.Media.Brushes.MediumTurquoise);
                    brushes.Add("MediumVioletRed", System.Windows.Media.Brushes.MediumVioletRed);
                    brushes.Add("MidnightBlue", System.Windows.Media.Brushes.MidnightBlue);
                    brushes.Add("MintCream", System.Windows.Media.Brushes.MintCream);
                    brushes.Add("MistyRose", System.Windows.Media.Brushes.MistyRose);
                    brushes.Add("Moccasin", System.Windows.Media.Brushes.Moccasin);
                    brushes.Add("NavajoWhite", System.Windows.Media.Brushes.NavajoWhite);
                    brushes.Add("Navy", System.Windows.Media.Brushes.Navy);
                    brushes.Add("OldLace", System.Windows.Media.Brushes.OldLace);
                    brushes.Add("Olive", System.Windows.Media.Brushes.Olive);
                    brushes.Add("OliveDrab", System.Windows.Media.Brushes.OliveDrab);
                    brushes.Add("Orange", System.Windows.Media.Brushes.Orange);
                    brushes.Add("OrangeRed", System.Windows.Media.Brushes.OrangeRed);
                    brushes.Add("Orchid", System.Windows.Media.Brushes.Orchid);
                    brushes.Add("PaleGoldenrod", System.Windows.Media.Brushes.PaleGoldenrod);
                    brushes.Add("PaleGreen", System.Windows.Media.Brushes.PaleGreen);
                    brushes.Add("PaleTurquoise", System.Windows.Media.Brushes.PaleTurquoise);
                    brushes.Add("PaleVioletRed", System.Windows.Media.Brushes.PaleVioletRed);
                    brushes.Add("PapayaWhip", System.Windows.Media.Brushes.PapayaWhip);
                    brushes.Add("PeachPuff", System.Windows.Media.Brushes.PeachPuff);
                    brushes.Add("Peru", System.Windows.Media.Brushes.Peru);
                    brushes.Add("Pink", System.Windows.Media.Brushes.Pink);
                    brushes.Add("Plum", System.Windows.Media.Brushes.Plum);
                    brushes.Add("PowderBlue", System.Windows.Media.Brushes.PowderBlue);
                    brushes.Add("Purple", System.Windows.Media.Brushes.Purple);
                    brushes.Add("Red", System.Windows.Media.Brushes.Red);
                    brushes.Add("RosyBrown", System.Windows.Media.Brushes.RosyBrown);
                    brushes.Add("RoyalBlue", System.Windows.Media.Brushes.RoyalBlue);
                    brushes.Add("SaddleBrown", System.Windows.Media.Brushes.SaddleBrown);
                    brushes.Add("Salmon", System.Windows.Media.Brushes.Salmon);
                    brushes.Add("SandyBrown", System.Windows.Media.Brushes.SandyBrown);
                    brushes.Add("SeaGreen", System.Windows.Media.Brushes.SeaGreen);
                    brushes.Add("SeaShell", System.Windows.Media.Brushes.SeaShell);
                    brushes.Add("Sienna", System.Windows.Media.Brushes.Sienna);
                    brushes.Add("Silver", System.Windows.Media.Brushes.Silver);
                    brushes.Add("SkyBlue", System.Windows.Media.Brushes.SkyBlue);
                    brushes.Add("SlateBlue", System.Windows.Media.Brushes.SlateBlue);
                    brushes.Add("SlateGray", System.Windows.Media.Brushes.SlateGray);
                    brushes.Add("Snow", System.Windows.Media.Brushes.Snow);
                    brushes.Add("SpringGreen", System.Windows.Media.Brushes.SpringGreen);
                    brushes.Add("SteelBlue", System.Windows.Media.Brushes.SteelBlue);
                    brushes.Add("Tan", System.Windows.Media.Brushes.Tan);
                    brushes.Add("Teal", System.Windows.Media.Brushes.Teal);
                    brushes.Add("Thistle", System.Windows.Media.Brushes.Thistle);
                    brushes.Add("Tomato", System.Windows.Media.Brushes.Tomato);
                    // Transparent is the only entry here that is not fully opaque, so it is the
                    // only name a see-through color can serialize to. Other translucent colors are
                    // written as hex.
                    brushes.Add("Transparent", System.Windows.Media.Brushes.Transparent);
                    brushes.Add("Turquoise", System.Windows.Media.Brushes.Turquoise);
                    brushes.Add("Violet", System.Windows.Media.Brushes.Violet);
                    brushes.Add("Wheat", System.Windows.Media.Brushes.Wheat);
                    brushes.Add("White", System.Windows.Media.Brushes.White);
                    brushes.Add("WhiteSmoke", System.Windows.Media.Brushes.WhiteSmoke);
                    brushes.Add("Yellow", System.Windows.Media.Brushes.Yellow);
                    brushes.Add("YellowGreen", System.Windows.Media.Brushes.YellowGreen);
                }
                return brushes;
            }
        }


    }
}
