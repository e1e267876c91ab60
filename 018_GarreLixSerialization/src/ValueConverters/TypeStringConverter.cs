/*
 * Turns text into values of a runtime Type and turns values back into text, choosing a branch by
 * the type. ConvertFromString and Serialize test the same kinds in turn: primitives, DateTime,
 * Guid, Uri, enums, and Nullable<T> by recursing on the underlying type. A set of System.Drawing
 * and WPF types is routed by full name to ConvertFromWindowsString and SerializeWindowsType. Any
 * other type is handled through a public Parse(string) or Serialize(T) method found by reflection.
 * Both directions report through handled whether a branch produced the result, and the parse side
 * also catches exceptions and reports them the same way. The lazily built NamedBrushes table maps
 * color names to WPF brushes and is shared by the color branches in both directions, so a color
 * can be read and written by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Media;
using System.Windows;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Threading;
using System.Reflection;

namespace GarreLix.Serialization.ValueConverters
{
	public static class TypeStringConverter
	{
		/// <summary>
		/// Sets handled to true up front and lets each branch return; the shared tail at the end
		/// sets it to false and returns null, and only the catch and the case with no matching
		/// Parse reach that tail. Exceptions from any branch, including ConvertFromWindowsString
		/// and the WPF converters it calls, land in the catch, so text such as "abc" for int gives
		/// null with handled false rather than a throw.
		/// </summary>
		public static object ConvertFromString(Type type, string value, out bool handled)
		{
			try
			{
				handled = true;

				// The numeric, bool and DateTime parses pass no format provider, so numbers and
				// dates are read with the current culture.
				if (type == typeof(string)) return value;
				else if (type == typeof(bool)) return bool.Parse(value);
				else if (type == typeof(int)) return int.Parse(value);
				else if (type == typeof(uint)) return uint.Parse(value);
				else if (type == typeof(short)) return short.Parse(value);
				else if (type == typeof(ushort)) return ushort.Parse(value);
				else if (type == typeof(long)) return long.Parse(value);
				else if (type == typeof(ulong)) return ulong.Parse(value);
				else if (type == typeof(float)) return float.Parse(value);
				else if (type == typeof(double)) return double.Parse(value);
				else if (type == typeof(decimal)) return decimal.Parse(value);
				else if (type == typeof(DateTime)) return DateTime.Parse(value);
				else if (type == typeof(Guid)) return new Guid(value);
				else if (WindowsTypeNames.Contains(type.FullName)) return ConvertFromWindowsString(type, value, out handled);
				else if (type == typeof(System.Uri))
				{
					var c = new System.UriTypeConverter();
					return c.ConvertFromString(value);
				}

				else if (type.IsEnum)
				{
					// Enum.Parse takes a member name, a comma-separated list of names or a number;
					// names must match case exactly because no ignoreCase flag is passed.
					return Enum.Parse(type, value);
				}
				else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
				{
					// Activator.CreateInstance on a Nullable<T> gives its default, which boxes to
					// null, so a null or empty string yields null with handled still true.
					var instance = Activator.CreateInstance(type);
					if (!string.IsNullOrEmpty(value))
					{
						var nullable = type.GetGenericArguments()[0];
						// Recurses on T: int? with "42" goes through int.Parse and returns a boxed
						// 42. If T's conversion fails, handled comes back false and the null
						// default is returned.
						var ret = ConvertFromString(nullable, value, out handled);
						if (handled)
							instance = ret;
					}
					return instance;
				}

				else
				{
					// Fallback for any other type: looks for a public method named Parse that
					// takes one string and returns the type itself. Invoke gets a null target, so
					// this works for a static Parse; an instance Parse throws and the catch
					// reports handled false.
					var hasParseFunction = false;
					foreach (var method in type.GetMethods())
					{
						if (method.Name == "Parse" && method.GetParameters().Length == 1 && method.GetParameters()[0].ParameterType == typeof(string) &&
							method.ReturnType == type)
						{
							hasParseFunction = true;
							Debug.Write("Type of {" + type.Name + "} should be moved to the explicit list since it has a valid Parse method.");
							return method.Invoke(null, new object[] { value });
						}
					}
					// Reached only when no method matched the Parse shape.
					if (!hasParseFunction)
					{
						handled = false;
						System.Diagnostics.Debug.WriteLine(string.Format("Do not know how to parse a string representing Type [{0}], value expression {1}.", type.FullName, value));
					}
				}
			}
			catch
			{
				// An exception from a parser, a converter, a reflected Parse or the Windows helper
				// ends here; the type name goes to debug output and the tail returns null.
				System.Diagnostics.Debug.WriteLine(string.Format("A string expression '{0}' representing Type [{1}] is invalid.", value, type.FullName));
				handled = false;
			}
			// Shared failure exit; every successful branch has already returned.
			handled = false;
			return null;
		}

		/// <summary>
		/// The writing counterpart of ConvertFromString. A null value gives an empty string with
		/// handled true. With ignoreGenericTypes set, the branches give an empty string in place of
		/// text while handled still tells whether the type has a branch, so a caller can ask
		/// whether a type is supported. There is no catch here, so an exception from a converter or
		/// from a reflected Serialize reaches the caller.
		/// </summary>
		public static string Serialize(Type type, object value, ref bool handled, bool ignoreGenericTypes = false)
		{
			handled = true;
			if (value == null && !ignoreGenericTypes) return "";
			// An open generic parameter has nothing to format and counts as handled.
			if (ignoreGenericTypes && type.IsGenericParameter) return "";

			// Primitives and enums use ToString with the current culture, so 1.5 is written as
			// "1,5" under a culture whose decimal separator is a comma.
			if (type == typeof(bool) || type == typeof(int) || type == typeof(uint) || type == typeof(short) || type == typeof(ushort) ||
				type == typeof(long) || type == typeof(ulong) || type == typeof(float) || type == typeof(double) || type == typeof(decimal))
				return ignoreGenericTypes ? "" : value.ToString();
			else if (type == typeof(DateTime)) return ignoreGenericTypes ? "" : ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
			else if (type == typeof(string)) return ignoreGenericTypes ? "" : (value as string);
			else if (WindowsTypeNames.Contains(type.FullName)) return SerializeWindowsType(type, value, ref handled, ignoreGenericTypes);
			else if (type == typeof(Guid)) return ignoreGenericTypes ? "" : ((Guid)value).ToString();

			else if (type == typeof(System.Uri))
			{
				var c = new System.UriTypeConverter();
				return ignoreGenericTypes ? "" : c.ConvertToString(value);
			}

			else if (type.IsEnum)
				return ignoreGenericTypes ? "" : value.ToString();
			else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
			{
				if (ignoreGenericTypes) return "";

				object nv = null;
				var nullable = type.GetGenericArguments()[0];
				// Boxing a Nullable<T> that has a value yields a boxed T, so this test normally
				// matches. The value can't be null here, because both null cases returned earlier.
				if (value.GetType() == nullable)
				{
					nv = value;
				}
				else
				{
					// Otherwise HasValue is read through reflection, and a value without one gives
					// an empty string.
					var match = false;

					foreach (var p in type.GetProperties())
					{
						if (p.Name == "HasValue")
						{
							match = (bool)p.GetValue(value, null);
							break;
						}
					}
					if (!match) return "";
					foreach (var p in type.GetProperties())
					{
						if (p.Name == "Value")
						{
							nv = (bool)p.GetValue(value, null);
							break;
						}
					}
				}
				// Recurses on T, so an int? holding 42 is written as "42", the same as an int.
				return nv != null ? Serialize(nullable, nv, ref handled, ignoreGenericTypes) : "";
			}
			else
			{
				// Fallback for any other type: a public method named Serialize that takes one
				// parameter of the type and returns string, invoked with a null target as Parse
				// is.
				foreach (var method in type.GetMethods())
				{
					if (method.Name == "Serialize" && method.GetParameters().Length == 1 && method.GetParameters()[0].ParameterType == type && method.ReturnType == typeof(string))
					{
						return ignoreGenericTypes ? "" : method.Invoke(null, new object[] { value }) as string;
					}
				}
				// handled false tells the caller that the type has no branch; the empty string
				// returned here is not a written value.
				handled = false;
				System.Diagnostics.Debug.WriteLine(string.Format("Do not know how to serialize a object representing Type [{0}], value expression {1}.", type.FullName, value));
				return "";
			}
		}

		// The System.Drawing and WPF types that ConvertFromString and Serialize hand on to the two
		// methods below. Those branches were moved into methods of their own because Mono compiles a
		// method as a whole and has no PresentationCore, so that the other branches run there.
		static readonly HashSet<string> WindowsTypeNames = new HashSet<string> { "System.Drawing.Color", "System.Drawing.FontFamily",
			"System.Windows.Media.Color", "System.Windows.Media.FontFamily", "System.Windows.Thickness", "System.Windows.Media.Brush",
			"System.Windows.FontStyle", "System.Windows.FontWeight", "System.Windows.FontStretch", "System.Windows.FigureLength",
			"System.Windows.GridLength", "System.Windows.Media.DashStyle", "System.Windows.Point", "System.Windows.Media.PointCollection",
			"System.Windows.Size", "System.Windows.Media.Matrix" };

		/// <summary>
		/// Reads the WPF and System.Drawing kinds listed in WindowsTypeNames. It is called only
		/// inside the try of ConvertFromString, so an exception thrown here, for example by a WPF
		/// converter on bad text, becomes handled false there. A branch that can't read the text
		/// either sets handled false and returns null itself, or falls through to the tail.
		/// </summary>
		static object ConvertFromWindowsString(Type type, string value, out bool handled)
		{
			handled = true;
				if (type == typeof(System.Drawing.Color))
				{
					// An empty string gives the default Color, which is Color.Empty.
					// SerializeWindowsType writes Color.Empty as an empty string, so the two
					// round-trip.
					if (string.IsNullOrEmpty(value)) return new System.Drawing.Color();
					System.Windows.Media.SolidColorBrush sc;
					// Names are looked up first, case-sensitively and without trimming, so "Red"
					// gives ARGB 255,255,0,0, while "red" falls to the hex pattern and fails
					// there.
					if (NamedBrushes.TryGetValue(value, out sc)) return System.Drawing.Color.FromArgb(sc.Color.A, sc.Color.R, sc.Color.G, sc.Color.B);
					// The pattern is "#", an optional two-digit alpha, then six digits of RGB, in
					// either letter case, after trimming. "#80FF0000" gives A=128, R=255, G=0,
					// B=0. "#00FF00" has no alpha group, so it gives A=255, R=0, G=255, B=0.
					var m = System.Text.RegularExpressions.Regex.Match(value.Trim(), @"^\#(?<t>[0-9a-f]{2})?(?<c>[0-9a-f]{6})$",
						System.Text.RegularExpressions.RegexOptions.IgnoreCase);
					if (m.Success)
					{
						byte a;
						// The alpha counts only when its group captured; otherwise the color is
						// opaque.
						if (m.Groups["t"] != null && m.Groups["t"].Captures.Count > 0) a = byte.Parse(m.Groups["t"].Value, System.Globalization.NumberStyles.AllowHexSpecifier);
						else a = 0xFF;
						var r = byte.Parse(m.Groups["c"].Value.Substring(0, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
						var g = byte.Parse(m.Groups["c"].Value.Substring(2, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
						var b = byte.Parse(m.Groups["c"].Value.Substring(4, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
						return System.Drawing.Color.FromArgb(a, r, g, b);
					}
					// Text that is neither a known name nor a hex color falls to the tail with
					// handled false.
					handled = false;
				}
				else if (type == typeof(System.Windows.Media.Color))
				{
					// Same rules as the System.Drawing branch, but with no empty check: an empty
					// string matches neither the table nor the pattern and gives handled false.
					System.Windows.Media.SolidColorBrush sc;
					if (NamedBrushes.TryGetValue(value, out sc)) return sc.Color;
					var m = System.Text.RegularExpressions.Regex.Match(value.Trim(), @"^\#(?<t>[0-9a-f]{2})?(?<c>[0-9a-f]{6})$",
						System.Text.RegularExpressions.RegexOptions.IgnoreCase);
					if (m.Success)
					{
						byte a;
						if (m.Groups["t"] != null && m.Groups["t"].Captures.Count > 0) a = byte.Parse(m.Groups["t"].Value, System.Globalization.NumberStyles.AllowHexSpecifier);
						else a = 0xFF;
						var r = byte.Parse(m.Groups["c"].Value.Substring(0, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
						var g = byte.Parse(m.Groups["c"].Value.Substring(2, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
						var b = byte.Parse(m.Groups["c"].Value.Substring(4, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
						return System.Windows.Media.Color.FromArgb(a, r, g, b);
					}
					handled = false;
				}

				else if (type == typeof(System.Windows.Media.FontFamily)) return new System.Windows.Media.FontFamily(value);
				else if (type == typeof(System.Drawing.FontFamily)) return new System.Drawing.FontFamily(value);
				else if (type == typeof(System.Windows.Thickness))
				{
					var c = new System.Windows.ThicknessConverter();
					return c.ConvertFromString(value);
				}
				else if (type == typeof(System.Windows.Media.Brush))
				{
					var c = new System.Windows.Media.BrushConverter();
					return c.ConvertFromString(value);
				}
				else if (type == typeof(System.Windows.FontStyle))
				{
					var c = new System.Windows.FontStyleConverter();
					return c.ConvertFromString(value);
				}
				else if (type == typeof(System.Windows.FontWeight))
				{
					var c = new System.Windows.FontWeightConverter();
					return c.ConvertFromString(value);
				}
				else if (type == typeof(System.Windows.FontStretch))
				{
					var c = new System.Windows.FontStretchConverter();
					return c.ConvertFromString(value);
				}
				else if (type == typeof(System.Windows.FigureLength))
				{
					var c = new System.Windows.FigureLengthConverter();
					return c.ConvertFromString(value);
				}
				else if (type == typeof(System.Windows.GridLength))
				{
					var c = new System.Windows.GridLengthConverter();
					return c.ConvertFromString(value);
				}
				else if (type == typeof(System.Windows.Media.DashStyle))
				{
					// The five stock names are matched exactly and return the shared DashStyles
					// instances, which are the ones SerializeWindowsType compares against when it
					// writes names.
					switch (value)
					{
						case "Solid": return System.Windows.Media.DashStyles.Solid;
						case "Dash": return System.Windows.Media.DashStyles.Dash;
						case "Dot": return System.Windows.Media.DashStyles.Dot;
						case "DashDot": return System.Windows.Media.DashStyles.DashDot;
						case "DashDotDot": return System.Windows.Media.DashStyles.DashDotDot;
					}

					// Any other text is read as dash lengths split on commas, semicolons and
					// spaces, with empty pieces skipped. "2, 1.5" gives dashes 2 and 1.5 with
					// offset 0. One unreadable number fails the whole value, and empty text gives
					// a style with no dashes.
					string[] s = value.Split(",; ".ToCharArray());
					var l = new List<double>();
					foreach (string i in s)
					{
						if (string.IsNullOrEmpty(i)) continue;
						double dd;
						if (!double.TryParse(i.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dd)) { handled = false; return null; }
						l.Add(dd);
					}
					return new System.Windows.Media.DashStyle(l, 0);
				}
				else if (type == typeof(System.Windows.Point))
				{
					// Surrounding brackets and spaces are stripped, so "(1.5, 2)", "[1.5;2]" and
					// "1.5 2" all give X=1.5, Y=2. Exactly two numbers are required. Numbers use
					// the invariant culture, as Serialize does.
					string[] s = value.Trim(" ()[]{}".ToCharArray()).Split(",; ".ToCharArray());
					// Consecutive separators leave empty pieces: "1.5, 2" splits into "1.5", ""
					// and "2", and dropping the blank leaves the two numbers.
					s = s.Where(d => d.Trim() != "").ToArray();
					if (s.Length != 2) { handled = false; return null; }
					var point = new System.Windows.Point();
					double dd;
					// handled doubles as the result of each TryParse, so a failure returns null
					// with handled already false.
					handled = double.TryParse(s[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dd);
					if (!handled) return null;
					point.X = dd;
					handled = double.TryParse(s[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dd);
					if (!handled) return null;
					point.Y = dd;
					return point;
				}
				else if (type == typeof(System.Windows.Media.PointCollection))
				{
					var c = new System.Windows.Media.PointCollectionConverter();
					try
					{
						return c.ConvertFromString(value.Trim()) as System.Windows.Media.PointCollection;
					}
					catch
					{
						handled = false;
						return null;
					}
				}
				else if (type == typeof(System.Windows.Size))
				{
					// Read the same way as Point: "(3, 4)" gives Width 3 and Height 4. WPF's Size
					// throws on a negative width or height, and ConvertFromString's catch turns
					// that into handled false.
					string[] s = value.Trim(" ()[]{}".ToCharArray()).Split(",; ".ToCharArray());
					s = s.Where(d => d.Trim() != "").ToArray();
					if (s.Length != 2) { handled = false; return null; }
					var point = new System.Windows.Size();
					double dd;
					handled = double.TryParse(s[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dd);
					if (!handled) return null;
					point.Width = dd;
					handled = double.TryParse(s[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dd);
					if (!handled) return null;
					point.Height = dd;
					return point;
				}
				else if (type == typeof(System.Windows.Media.Matrix))
				{
					// Rows are split on newlines, and the per-row Trim below removes the "\r" left
					// by CRLF text. Exactly three non-blank rows are required.
					string[] s = value.Trim(" ()[]{}".ToCharArray()).Split(new char[] { '\n' });
					s = s.Where(d => d.Trim() != "").ToArray();
					if (s.Length != 3) { handled = false; return null; }
					var matrix = new System.Windows.Media.Matrix();
					for (int r = 0; r < s.Length; r++)
					{
						// Each row needs two or three numbers, and only the first two are read, so
						// the third column that SerializeWindowsType writes is accepted and
						// ignored. Row 0 sets M11 and M12, row 1 sets M21 and M22, and row 2 sets
						// the offsets: "1 0 0\r\n0 1 0\r\n5 7 1\r\n" gives M11=1, M22=1,
						// M12=M21=0, OffsetX=5 and OffsetY=7.
						string[] t = s[r].Trim().Split(" \t,;".ToCharArray());
						t = t.Where(d => d.Trim() != "").ToArray();
						if (t.Length != 2 && t.Length != 3) { handled = false; return null; }
						double dd;
						if (!double.TryParse(t[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dd)) { handled = false; return null; }
						if (r == 0) matrix.M11 = dd;
						else if (r == 1) matrix.M21 = dd;
						else if (r == 2) matrix.OffsetX = dd;
						if (!double.TryParse(t[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dd)) { handled = false; return null; }
						if (r == 0) matrix.M12 = dd;
						else if (r == 1) matrix.M22 = dd;
						else if (r == 2) matrix.OffsetY = dd;
					}
					return matrix;
				}
			// Reached when color text matched neither a name nor the pattern, or when a listed
			// type name matched no branch.
			handled = false;
			return null;
		}

		/// <summary>
		/// The writing counterpart of ConvertFromWindowsString. The hand-written formats match its
		/// parser: a name or #AARRGGBB for colors, "X,Y" for Point and Size, and three rows for
		/// Matrix. Nothing here is caught, so converter exceptions reach the caller of Serialize.
		/// </summary>
		static string SerializeWindowsType(Type type, object value, ref bool handled, bool ignoreGenericTypes)
		{
			// System.Drawing's FontFamily is written as its Name and WPF's as its Source; the
			// parser passes either string back to the matching constructor.
			if (type == typeof(System.Drawing.FontFamily)) return ignoreGenericTypes ? "" : (value as System.Drawing.FontFamily).Name;
			else if (type == typeof(System.Windows.Media.FontFamily)) return ignoreGenericTypes ? "" : (value as System.Windows.Media.FontFamily).Source;
			else if (type == typeof(System.Windows.Media.Color))
			{
				if (ignoreGenericTypes) return "";

				System.Windows.Media.Color v = (System.Windows.Media.Color)value;
				// The first named brush with exactly the same ARGB gives the name, so where two
				// names share a color, enumeration order decides which one is written. Any other
				// color is written as #AARRGGBB: A=255, R=16, G=0, B=255 gives "#FF1000FF".
				foreach (var i in NamedBrushes)
				{
					if (i.Value.Color == v) return i.Key;
				}
				return "#" + _ToHex(v.A) + _ToHex(v.R) + _ToHex(v.G) + _ToHex(v.B);
			}
			else if (type == typeof(System.Drawing.Color))
			{
				if (ignoreGenericTypes) return "";

				System.Drawing.Color c = (System.Drawing.Color)value;
				// Color.Empty is written as an empty string, which the parser reads back as
				// Color.Empty.
				if (c.IsEmpty) return "";

				foreach (var i in NamedBrushes)
				{
					// AreEqual compares ARGB across the two color types, so a System.Drawing color
					// equal to a WPF named color is written by that name, and reading it back
					// gives the same ARGB.
					if (AreEqual(c, i.Value.Color)) return i.Key;
				}
				return "#" + _ToHex(c.A) + _ToHex(c.R) + _ToHex(c.G) + _ToHex(c.B);
			}

			else if (type == typeof(System.Windows.Thickness))
			{
				var c = new System.Windows.ThicknessConverter();
				return ignoreGenericTypes ? "" : c.ConvertToString(value);
			}
			else if (type == typeof(System.Windows.Media.Brush))
			{
				var c = new System.Windows.Media.BrushConverter();
				return ignoreGenericTypes ? "" : c.ConvertToString(value);
			}
			else if (type == typeof(System.Windows.FontStyle))
			{
				var c = new System.Windows.FontStyleConverter();
				return ignoreGenericTypes ? "" : c.ConvertToString(value);
			}
			else if (type == typeof(System.Windows.FontWeight))
			{
				var c = new System.Windows.FontWeightConverter();
				return ignoreGenericTypes ? "" : c.ConvertToString(value);
			}
			else if (type == typeof(System.Windows.FontStretch))
			{
				var c = new System.Windows.FontStretchConverter();
				return ignoreGenericTypes ? "" : c.ConvertToString(value);
			}
			else if (type == typeof(System.Windows.FigureLength))
			{
				var c = new System.Windows.FigureLengthConverter();
				return ignoreGenericTypes ? "" : c.ConvertToString(value);
			}
			else if (type == typeof(System.Windows.GridLength))
			{
				var c = new System.Windows.GridLengthConverter();
				return ignoreGenericTypes ? "" : c.ConvertToString(value);
			}
			else if (type == typeof(System.Windows.Media.DashStyle))
			{
				if (ignoreGenericTypes) return "";

				// A value that isn't a DashStyle is written as an empty string.
				var d = value as DashStyle;
				if (d == null) return "";

				// Stock styles are matched by reference, so only the shared DashStyles instances
				// are written by name; a style built with equal dashes is written as numbers.
				// Lengths are space-separated in the invariant culture, so dashes 2 and 1.5 give
				// "2 1.5". The offset is not written, and the parser always uses 0.
				Func<object, string> convert = (f) =>
				{
					if (d == System.Windows.Media.DashStyles.Dash) return "Dash";
					else if (d == System.Windows.Media.DashStyles.DashDot) return "DashDot";
					else if (d == System.Windows.Media.DashStyles.DashDotDot) return "DashDotDot";
					else if (d == System.Windows.Media.DashStyles.Dot) return "Dot";
					else if (d == System.Windows.Media.DashStyles.Solid) return "Solid";

					var r = "";
					foreach (double a in d.Dashes)
					{
						r += a.ToString(CultureInfo.InvariantCulture) + " ";
					}
					return r.TrimEnd();
				};

				// A DashStyle owned by another thread's Dispatcher is read on that thread through
				// Invoke; a frozen one has no Dispatcher and is read here directly.
				if (d.Dispatcher != null && !d.Dispatcher.CheckAccess()) return d.Dispatcher.Invoke(convert, value) as string;
				return convert(value);
			}
			else if (type == typeof(System.Windows.Point))
			{
				if (ignoreGenericTypes) return "";

				var point = (System.Windows.Point)value;
				// Written as "X,Y" in the invariant culture, e.g. "1.5,-2", which the Point parser
				// splits on the comma.
				return point.X.ToString(CultureInfo.InvariantCulture) + "," + point.Y.ToString(CultureInfo.InvariantCulture);
			}
			else if (type == typeof(System.Windows.Media.PointCollection))
			{
				var c = new System.Windows.Media.PointCollectionConverter();
				return ignoreGenericTypes ? "" : c.ConvertToString(value as System.Windows.Media.PointCollection);
			}
			else if (type == typeof(System.Windows.Size))
			{
				// Written as "Width,Height", the same shape Point uses.
				var point = (System.Windows.Size)value;
				return ignoreGenericTypes ? "" : point.Width.ToString(CultureInfo.InvariantCulture) + "," + point.Height.ToString(CultureInfo.InvariantCulture);
			}
			else if (type == typeof(System.Windows.Media.Matrix))
			{
				if (ignoreGenericTypes) return "";

				string r = "";
				var matrix = (Matrix)value;
				// Each row ends with the fixed third column of an affine matrix and a CRLF. The
				// parser reads the first two numbers of each row and drops the blank piece after
				// the last newline.
				r += matrix.M11.ToString(CultureInfo.InvariantCulture) + " " + matrix.M12.ToString(CultureInfo.InvariantCulture) + " 0\r\n";
				r += matrix.M21.ToString(CultureInfo.InvariantCulture) + " " + matrix.M22.ToString(CultureInfo.InvariantCulture) + " 0\r\n";
				r += matrix.OffsetX.ToString(CultureInfo.InvariantCulture) + " " + matrix.OffsetY.ToString(CultureInfo.InvariantCulture) + " 1\r\n";
				return r;
			}
			// Reached only when a type's full name is listed but none of the typeof tests matched
			// it.
			handled = false;
			return "";
		}

		/// <summary>
		/// Compares channel by channel, because the two color types can't be compared directly.
		/// </summary>
		static bool AreEqual(System.Drawing.Color c1, System.Windows.Media.Color c2)
		{
			return c1.A == c2.A && c1.R == c2.R && c1.B == c2.B && c1.G == c2.G;
		}

		/// <summary>
		/// Lower-case hex is upper-cased and padded to two digits: 10 gives "0A", and 255 gives
		/// "FF".
		/// </summary>
		static string _ToHex(byte a)
		{
			string s = a.ToString("x").ToUpper();
			if (s.Length == 1) s = "0" + s;
			return s;
		}

		/// <summary>
		/// Known, named and system colors go through ColorTranslator.ToHtml. Any other color gives
		/// "#RRGGBB" with alpha dropped, so ARGB 128,255,0,0 gives "#FF0000".
		/// </summary>
		public static string ToHtmlString(System.Drawing.Color c)
		{
			if (c.IsKnownColor || c.IsNamedColor || c.IsSystemColor) return System.Drawing.ColorTranslator.ToHtml(c);
			string s = "#";
			s += _ToHex(c.R);
			s += _ToHex(c.G);
			s += _ToHex(c.B);
			return s;
		}

		// Kept in a nested class, so that TypeStringConverter itself loads where PresentationCore is
		// missing (Mono) and its other branches can run there.
		static Dictionary<string, System.Windows.Media.SolidColorBrush> solidColorBrushMap { get { return BrushMap.Value; } set { BrushMap.Value = value; } }
		/// <summary>
		/// Holds the table once it has been built; it stays null until NamedBrushes first fills it.
		/// </summary>
		static class BrushMap { internal static Dictionary<string, System.Windows.Media.SolidColorBrush> Value = null; }
		/// <summary>
		/// Built on first read and kept afterwards. Keys are WPF color names under the default
		/// case-sensitive comparer, and values are the shared Brushes instances. Both color
		/// branches read it in each direction, so adding an entry changes which names are read and
		/// also how matching colors are written.
		/// </summary>
		public static Dictionary<string, System.Windows.Media.SolidColorBrush> NamedBrushes
		{
			get
			{

				if (solidColorBrushMap == null)
				{
					solidColorBrushMap = new Dictionary<string, System.Windows.Media.SolidColorBrush>();

					solidColorBrushMap.Add("AliceBlue", System.Windows.Media.Brushes.AliceBlue);
					solidColorBrushMap.Add("AntiqueWhite", System.Windows.Media.Brushes.AntiqueWhite);
					solidColorBrushMap.Add("Aqua", System.Windows.Media.Brushes.Aqua);
					solidColorBrushMap.Add("Aquamarine", System.Windows.Media.Brushes.Aquamarine);
					solidColorBrushMap.Add("Azure", System.Windows.Media.Brushes.Azure);
					solidColorBrushMap.Add("Beige", System.Windows.Media.Brushes.Beige);
					solidColorBrushMap.Add("Bisque", System.Windows.Media.Brushes.Bisque);
					solidColorBrushMap.Add("Black", System.Windows.Media.Brushes.Black);
					solidColorBrushMap.Add("BlanchedAlmond", System.Windows.Media.Brushes.BlanchedAlmond);
					solidColorBrushMap.Add("Blue", System.Windows.Media.Brushes.Blue);
					solidColorBrushMap.Add("BlueViolet", System.Windows.Media.Brushes.BlueViolet);
					solidColorBrushMap.Add("Brown", System.Windows.Media.Brushes.Brown);
					solidColorBrushMap.Add("BurlyWood", System.Windows.Media.Brushes.BurlyWood);
					solidColorBrushMap.Add("CadetBlue", System.Windows.Media.Brushes.CadetBlue);
					solidColorBrushMap.Add("Chartreuse", System.Windows.Media.Brushes.Chartreuse);
					solidColorBrushMap.Add("Chocolate", System.Windows.Media.Brushes.Chocolate);
					solidColorBrushMap.Add("Coral", System.Windows.Media.Brushes.Coral);
					solidColorBrushMap.Add("CornflowerBlue", System.Windows.Media.Brushes.CornflowerBlue);
					solidColorBrushMap.Add("Cornsilk", System.Windows.Media.Brushes.Cornsilk);
					solidColorBrushMap.Add("Crimson", System.Windows.Media.Brushes.Crimson);
					solidColorBrushMap.Add("Cyan", System.Windows.Media.Brushes.Cyan);
					solidColorBrushMap.Add("DarkBlue", System.Windows.Media.Brushes.DarkBlue);
					solidColorBrushMap.Add("DarkCyan", System.Windows.Media.Brushes.DarkCyan);
					solidColorBrushMap.Add("DarkGoldenrod", System.Windows.Media.Brushes.DarkGoldenrod);
					solidColorBrushMap.Add("DarkGray", System.Windows.Media.Brushes.DarkGray);
					solidColorBrushMap.Add("DarkGreen", System.Windows.Media.Brushes.DarkGreen);
					solidColorBrushMap.Add("DarkKhaki", System.Windows.Media.Brushes.DarkKhaki);
					solidColorBrushMap.Add("DarkMagenta", System.Windows.Media.Brushes.DarkMagenta);
					solidColorBrushMap.Add("DarkOliveGreen", System.Windows.Media.Brushes.DarkOliveGreen);
					solidColorBrushMap.Add("DarkOrange", System.Windows.Media.Brushes.DarkOrange);
					solidColorBrushMap.Add("DarkOrchid", System.Windows.Media.Brushes.DarkOrchid);
					solidColorBrushMap.Add("DarkRed", System.Windows.Media.Brushes.DarkRed);
					solidColorBrushMap.Add("DarkSalmon", System.Windows.Media.Brushes.DarkSalmon);
					solidColorBrushMap.Add("DarkSeaGreen", System.Windows.Media.Brushes.DarkSeaGreen);
					solidColorBrushMap.Add("DarkSlateBlue", System.Windows.Media.Brushes.DarkSlateBlue);
					solidColorBrushMap.Add("DarkSlateGray", System.Windows.Media.Brushes.DarkSlateGray);
					solidColorBrushMap.Add("DarkTurquoise", System.Windows.Media.Brushes.DarkTurquoise);
					solidColorBrushMap.Add("DarkViolet", System.Windows.Media.Brushes.DarkViolet);
					solidColorBrushMap.Add("DeepPink", System.Windows.Media.Brushes.DeepPink);
					solidColorBrushMap.Add("DeepSkyBlue", System.Windows.Media.Brushes.DeepSkyBlue);
					solidColorBrushMap.Add("DimGray", System.Windows.Media.Brushes.DimGray);
					solidColorBrushMap.Add("DodgerBlue", System.Windows.Media.Brushes.DodgerBlue);
					solidColorBrushMap.Add("Firebrick", System.Windows.Media.Brushes.Firebrick);
					solidColorBrushMap.Add("FloralWhite", System.Windows.Media.Brushes.FloralWhite);
					solidColorBrushMap.Add("ForestGreen", System.Windows.Media.Brushes.ForestGreen);
					solidColorBrushMap.Add("Fuchsia", System.Windows.Media.Brushes.Fuchsia);
					solidColorBrushMap.Add("Gainsboro", System.Windows.Media.Brushes.Gainsboro);
					solidColorBrushMap.Add("GhostWhite", System.Windows.Media.Brushes.GhostWhite);
					solidColorBrushMap.Add("Gold", System.Windows.Media.Brushes.Gold);
					solidColorBrushMap.Add("Goldenrod", System.Windows.Media.Brushes.Goldenrod);
					solidColorBrushMap.Add("Gray", System.Windows.Media.Brushes.Gray);
					solidColorBrushMap.Add("Green", System.Windows.Media.Brushes.Green);
					solidColorBrushMap.Add("GreenYellow", System.Windows.Media.Brushes.GreenYellow);
					solidColorBrushMap.Add("Honeydew", System.Windows.Media.Brushes.Honeydew);
					solidColorBrushMap.Add("HotPink", System.Windows.Media.Brushes.HotPink);
					solidColorBrushMap.Add("IndianRed", System.Windows.Media.Brushes.IndianRed);
					solidColorBrushMap.Add("Indigo", System.Windows.Media.Brushes.Indigo);
					solidColorBrushMap.Add("Ivory", System.Windows.Media.Brushes.Ivory);
					solidColorBrushMap.Add("Khaki", System.Windows.Media.Brushes.Khaki);
					solidColorBrushMap.Add("Lavender", System.Windows.Media.Brushes.Lavender);
					solidColorBrushMap.Add("LavenderBlush", System.Windows.Media.Brushes.LavenderBlush);
					solidColorBrushMap.Add("LawnGreen", System.Windows.Media.Brushes.LawnGreen);
					solidColorBrushMap.Add("LemonChiffon", System.Windows.Media.Brushes.LemonChiffon);
					solidColorBrushMap.Add("LightBlue", System.Windows.Media.Brushes.LightBlue);
					solidColorBrushMap.Add("LightCoral", System.Windows.Media.Brushes.LightCoral);
					solidColorBrushMap.Add("LightCyan", System.Windows.Media.Brushes.LightCyan);
					solidColorBrushMap.Add("LightGoldenrodYellow", System.Windows.Media.Brushes.LightGoldenrodYellow);
					solidColorBrushMap.Add("LightGreen", System.Windows.Media.Brushes.LightGreen);
					solidColorBrushMap.Add("LightGray", System.Windows.Media.Brushes.LightGray);
					solidColorBrushMap.Add("LightPink", System.Windows.Media.Brushes.LightPink);
					solidColorBrushMap.Add("LightSalmon", System.Windows.Media.Brushes.LightSalmon);
					solidColorBrushMap.Add("LightSeaGreen", System.Windows.Media.Brushes.LightSeaGreen);
					solidColorBrushMap.Add("LightSkyBlue", System.Windows.Media.Brushes.LightSkyBlue);
					solidColorBrushMap.Add("LightSlateGray", System.Windows.Media.Brushes.LightSlateGray);
					solidColorBrushMap.Add("LightSteelBlue", System.Windows.Media.Brushes.LightSteelBlue);
					solidColorBrushMap.Add("LightYellow", System.Windows.Media.Brushes.LightYellow);
					solidColorBrushMap.Add("Lime", System.Windows.Media.Brushes.Lime);
					solidColorBrushMap.Add("LimeGreen", System.Windows.Media.Brushes.LimeGreen);
					solidColorBrushMap.Add("Linen", System.Windows.Media.Brushes.Linen);
					solidColorBrushMap.Add("Magenta", System.Windows.Media.Brushes.Magenta);
					solidColorBrushMap.Add("Maroon", System.Windows.Media.Brushes.Maroon);
					solidColorBrushMap.Add("MediumAquamarine", System.Windows.Media.Brushes.MediumAquamarine);
					solidColorBrushMap.Add("MediumBlue", System.Windows.Media.Brushes.MediumBlue);
					solidColorBrushMap.Add("MediumOrchid", System.Windows.Media.Brushes.MediumOrchid);
					solidColorBrushMap.Add("MediumPurple", System.Windows.Media.Brushes.MediumPurple);
					solidColorBrushMap.Add("MediumSeaGreen", System.Windows.Media.Brushes.MediumSeaGreen);
					solidColorBrushMap.Add("MediumSlateBlue", System.Windows.Media.Brushes.MediumSlateBlue);
					solidColorBrushMap.Add("MediumSpringGreen", System.Windows.Media.Brushes.MediumSpringGreen);
					solidColorBrushMap.Add("MediumTurquoise", System.Windows.Media.Brushes.MediumTurquoise);
					solidColorBrushMap.Add("MediumVioletRed", System.Windows.Media.Brushes.MediumVioletRed);
					solidColorBrushMap.Add("MidnightBlue", System.Windows.Media.Brushes.MidnightBlue);
					solidColorBrushMap.Add("MintCream", System.Windows.Media.Brushes.MintCream);
					solidColorBrushMap.Add("MistyRose", System.Windows.Media.Brushes.MistyRose);
					solidColorBrushMap.Add("Moccasin", System.Windows.Media.Brushes.Moccasin);
					solidColorBrushMap.Add("NavajoWhite", System.Windows.Media.Brushes.NavajoWhite);
					solidColorBrushMap.Add("Navy", System.Windows.Media.Brushes.Navy);
					solidColorBrushMap.Add("OldLace", System.Windows.Media.Brushes.OldLace);
					solidColorBrushMap.Add("Olive", System.Windows.Media.Brushes.Olive);
					solidColorBrushMap.Add("OliveDrab", System.Windows.Media.Brushes.OliveDrab);
					solidColorBrushMap.Add("Orange", System.Windows.Media.Brushes.Orange);
					solidColorBrushMap.Add("OrangeRed", System.Windows.Media.Brushes.OrangeRed);
					solidColorBrushMap.Add("Orchid", System.Windows.Media.Brushes.Orchid);
					solidColorBrushMap.Add("PaleGoldenrod", System.Windows.Media.Brushes.PaleGoldenrod);
					solidColorBrushMap.Add("PaleGreen", System.Windows.Media.Brushes.PaleGreen);
					solidColorBrushMap.Add("PaleTurquoise", System.Windows.Media.Brushes.PaleTurquoise);
					solidColorBrushMap.Add("PaleVioletRed", System.Windows.Media.Brushes.PaleVioletRed);
					solidColorBrushMap.Add("PapayaWhip", System.Windows.Media.Brushes.PapayaWhip);
					solidColorBrushMap.Add("PeachPuff", System.Windows.Media.Brushes.PeachPuff);
					solidColorBrushMap.Add("Peru", System.Windows.Media.Brushes.Peru);
					solidColorBrushMap.Add("Pink", System.Windows.Media.Brushes.Pink);
					solidColorBrushMap.Add("Plum", System.Windows.Media.Brushes.Plum);
					solidColorBrushMap.Add("PowderBlue", System.Windows.Media.Brushes.PowderBlue);
					solidColorBrushMap.Add("Purple", System.Windows.Media.Brushes.Purple);
					solidColorBrushMap.Add("Red", System.Windows.Media.Brushes.Red);
					solidColorBrushMap.Add("RosyBrown", System.Windows.Media.Brushes.RosyBrown);
					solidColorBrushMap.Add("RoyalBlue", System.Windows.Media.Brushes.RoyalBlue);
					solidColorBrushMap.Add("SaddleBrown", System.Windows.Media.Brushes.SaddleBrown);
					solidColorBrushMap.Add("Salmon", System.Windows.Media.Brushes.Salmon);
					solidColorBrushMap.Add("SandyBrown", System.Windows.Media.Brushes.SandyBrown);
					solidColorBrushMap.Add("SeaGreen", System.Windows.Media.Brushes.SeaGreen);
					solidColorBrushMap.Add("SeaShell", System.Windows.Media.Brushes.SeaShell);
					solidColorBrushMap.Add("Sienna", System.Windows.Media.Brushes.Sienna);
					solidColorBrushMap.Add("Silver", System.Windows.Media.Brushes.Silver);
					solidColorBrushMap.Add("SkyBlue", System.Windows.Media.Brushes.SkyBlue);
					solidColorBrushMap.Add("SlateBlue", System.Windows.Media.Brushes.SlateBlue);
					solidColorBrushMap.Add("SlateGray", System.Windows.Media.Brushes.SlateGray);
					solidColorBrushMap.Add("Snow", System.Windows.Media.Brushes.Snow);
					solidColorBrushMap.Add("SpringGreen", System.Windows.Media.Brushes.SpringGreen);
					solidColorBrushMap.Add("SteelBlue", System.Windows.Media.Brushes.SteelBlue);
					solidColorBrushMap.Add("Tan", System.Windows.Media.Brushes.Tan);
					solidColorBrushMap.Add("Teal", System.Windows.Media.Brushes.Teal);
					solidColorBrushMap.Add("Thistle", System.Windows.Media.Brushes.Thistle);
					solidColorBrushMap.Add("Tomato", System.Windows.Media.Brushes.Tomato);
					solidColorBrushMap.Add("Transparent", System.Windows.Media.Brushes.Transparent);
					solidColorBrushMap.Add("Turquoise", System.Windows.Media.Brushes.Turquoise);
					solidColorBrushMap.Add("Violet", System.Windows.Media.Brushes.Violet);
					solidColorBrushMap.Add("Wheat", System.Windows.Media.Brushes.Wheat);
					solidColorBrushMap.Add("White", System.Windows.Media.Brushes.White);
					solidColorBrushMap.Add("WhiteSmoke", System.Windows.Media.Brushes.WhiteSmoke);
					solidColorBrushMap.Add("Yellow", System.Windows.Media.Brushes.Yellow);
					solidColorBrushMap.Add("YellowGreen", System.Windows.Media.Brushes.YellowGreen);
				}
				return solidColorBrushMap;
			}
		}
	}
}
