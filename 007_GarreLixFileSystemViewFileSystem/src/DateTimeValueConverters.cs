/*
 * Converts DateTime values into display strings for WPF bindings and parses edited strings back.
 * Convert shifts the value to the kind chosen in application settings (read through DisplayAs),
 * serializes it with the shared static dp serializer, then lets TrimValue shorten the text
 * according to the converter parameter; subclasses such as ShorterDateTimeFormatter override that
 * step. ConvertBack picks a parse mode from the text's suffix. It then shifts the result to the
 * kind named after the last colon of the same parameter, so one parameter string can carry both a
 * trimming kind and a persist kind.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace GarreLix.FileSystem.View.FileSystemVShellDB
{
    public class DateTimeFormatter : IValueConverter
    {
        /// <summary>
        /// Read on every call, so a changed setting applies to the next conversion. Any value other
        /// than the two known strings gives Unspecified, and Convert then leaves the value's own
        /// kind untouched.
        /// </summary>
        public DateTimeKind DisplayAs 
        { 
            get 
            {
                switch ( GarreLix.FileSystem.View.FileSystemVShellDB.Properties.Settings.Default.DateTimeDisplayAs )
                {
                    case "local-value":   return DateTimeKind.Local;
                    case "universal-value": return DateTimeKind.Utc;
                    default: return DateTimeKind.Unspecified;
                }
            } 
        }

        /// <summary>
        /// The parameter prefix picks the trimming. "Read:..." removes a midnight " 00:00:00.000"
        /// part and " Ltc". "EditInline:..." removes every ".000" and " Ltc", so " 12:30:00.000
        /// Ltc" becomes " 12:30:00". "EditBlock" and any other text leave the string as is.
        /// </summary>
        protected virtual void TrimValue(string kind, ref string str)
        {
            if (kind.StartsWith("Read:"))
            {
                str = str.Replace(" 00:00:00.000", "");
                str = str.Replace(" Ltc", "");
            }
            else if (kind.StartsWith("EditInline:"))
            {
                str = str.Replace(".000", "");
                str = str.Replace(" Ltc", "");
            }
            else if (kind == "EditBlock")
            {
            }
        }

        /// <summary>
        /// Takes the text after the last colon: "u" gives Utc and "l" gives Local. A null
        /// parameter, one without a colon, or any other suffix gives Unspecified. For example,
        /// "EditInline:u" yields Utc.
        /// </summary>
        private DateTimeKind getPersistKind(string par)
        {
            int i = par == null ? -1 : par.LastIndexOf(':');
            if (i == -1)
                return DateTimeKind.Unspecified;
            var ps = par.Substring(i+1);
            switch ( ps )
            {
                    case "u": return DateTimeKind.Utc;
                    case "l": return DateTimeKind.Local;
                    default: return DateTimeKind.Unspecified;
            }
        }

        /// <summary>
        /// A null value matches neither type test and falls through to the last line, which returns
        /// an empty string. A non-DateTime value is returned as its ToString text.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An empty string rather than null, because TrimValue calls StartsWith on it.
            var para = parameter != null ? parameter.ToString() : "";

			DateTime x;
			string str;

			if ( value is Nullable<DateTime> ) // nullable object
			{
                if ((value as Nullable<DateTime>).HasValue)
                {
                    x = (value as Nullable<DateTime>).Value;
                    // Only Local and Utc targets convert. ToLocalTime treats an Unspecified input
                    // as UTC and ToUniversalTime treats it as local, and SpecifyKind then stamps
                    // the target kind on the result.
                    if (x.Kind != DisplayAs)
                    {
                        switch (DisplayAs)
                        {
                            case (DateTimeKind.Local):
                                x = DateTime.SpecifyKind(x.ToLocalTime(), DateTimeKind.Local);
                                break;
                            case (DateTimeKind.Utc):
                                x = DateTime.SpecifyKind(x.ToUniversalTime(), DateTimeKind.Utc);
                                break;
                        }
                    }
                    // dp is one static instance shared by this converter and its subclasses.
                    str = dp.Serialize(x);
                    TrimValue(para, ref str);
                    return str;
                }
                else return "NULL";
			}
			else if ( value is DateTime ) // non-nullable object
			{
                if (value != null)
                {
                    x = (DateTime)value;
                    if (x.Kind != DisplayAs)
                    {
                        switch (DisplayAs)
                        {
                            case (DateTimeKind.Local):
                                x = DateTime.SpecifyKind(x.ToLocalTime(), DateTimeKind.Local);
                                break;
                            case (DateTimeKind.Utc):
                                x = DateTime.SpecifyKind(x.ToUniversalTime(), DateTimeKind.Utc);
                                break;
                        }
                    }
                    str = dp.Serialize(x);
                    TrimValue(para, ref str);
                    return str;
                }
                else return "";
			}
			else return value != null ? value.ToString() : "";
        }

		/// <summary>
		/// Blank, whitespace-only or "NULL" text becomes an empty DateTime?, but only when the
		/// target type is nullable. Parsing always uses the invariant culture, not the culture
		/// argument. A failed parse returns DependencyProperty.UnsetValue, so the binding leaves
		/// the source unchanged.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var str = value as string;

            bool tn = targetType == typeof(Nullable<DateTime>);
            if (tn &&
                (str == null || str.Trim() == "" || str.Trim() == "NULL"))
			{
				return new DateTime?();
			}

            var par = parameter as string;
            // The kind the parsed value is converted to before it is returned. For example,
            // "EditInline:u" turns a local entry into a Utc value.
            var ps = this.getPersistKind(par);

			DateTime x;
            if (str.EndsWith("Ltc"))
            {
                // Drops the three-letter suffix and any spaces before it, so "12:30:00 Ltc" is
                // parsed as "12:30:00".
                str = str.Substring(0, str.Length - 3).TrimEnd();
                // AssumeLocal gives a zoneless result the Kind Local, so no shift happens when the
                // persist kind is Local.
                if (DateTime.TryParse(str, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out x))
                {
                    if (x.Kind != ps)
                    {
                        switch (ps)
                        {
                            case (DateTimeKind.Local):
                                x = DateTime.SpecifyKind(x.ToLocalTime(), DateTimeKind.Local);
                                break;
                            case (DateTimeKind.Utc):
                                x = DateTime.SpecifyKind(x.ToUniversalTime(), DateTimeKind.Utc);
                                break;
                        }
                    }

                    if (!tn) 
                        return x;
                    else   
                        return new DateTime?(x);
                }
                else 
                    return DependencyProperty.UnsetValue;
            }
            else if (str.EndsWith("Utc"))
            {
                // The appended "Z" marks the text as UTC. TryParse then returns it converted to
                // local time with Kind Local, so a Utc persist kind converts it back to the
                // entered clock time.
                str = str.Substring(0, str.Length - 3).TrimEnd() + "Z";
                if (DateTime.TryParse(str, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out x))
                {
                    if (x.Kind != ps)
                    {
                        switch (ps)
                        {
                            case (DateTimeKind.Local):
                                x = DateTime.SpecifyKind(x.ToLocalTime(), DateTimeKind.Local);
                                break;
                            case (DateTimeKind.Utc):
                                x = DateTime.SpecifyKind(x.ToUniversalTime(), DateTimeKind.Utc);
                                break;
                        }
                    }

                    if (!tn) 
                        return x;
                    else   
                        return new DateTime?(x);
                }
                else 
                    return DependencyProperty.UnsetValue;
            }
            else
            {
                // Text without a known suffix is treated like "Ltc" text, with only trailing
                // spaces removed.
                str = str.TrimEnd();
                if (DateTime.TryParse(str, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out x))
                {
                    if (x.Kind != ps)
                    {
                        switch (ps)
                        {
                            case (DateTimeKind.Local):
                                x = DateTime.SpecifyKind(x.ToLocalTime(), DateTimeKind.Local);
                                break;
                            case (DateTimeKind.Utc):
                                x = DateTime.SpecifyKind(x.ToUniversalTime(), DateTimeKind.Utc);
                                break;
                        }
                    }

                    if (!tn) 
                        return x;
                    else   
                        return new DateTime?(x);
                }
                else 
                    return DependencyProperty.UnsetValue;
            }
		}

        /// <summary>
        /// Static, so every formatter instance serializes through the same object.
        /// </summary>
        private static UI.FileSystemVShellDB.DateTimeSerializer dp = new UI.FileSystemVShellDB.DateTimeSerializer();
    }

    public class ShorterDateTimeFormatter : DateTimeFormatter
    {
        /// <summary>
        /// Ignores the parameter and cuts the text at its last '.', dropping the fraction and
        /// everything after it. For example, "12:30:00.000 Ltc" becomes "12:30:00". Text without a
        /// dot is returned unchanged.
        /// </summary>
        protected override void TrimValue(string kind, ref string str)
        {
            int i = str.LastIndexOf('.');
            if (i != -1)
                str = str.Substring(0, i);
        }
    }
}
