/*
 * Type converters that show DateTime and TimeSpan values as shorter text than the default
 * converters, and read the TimeSpan text back. Each override handles only the string cases it
 * knows and passes every other case to the base converter. Dates use the patterns of the given
 * culture, or of the current culture when none is given.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;

namespace ILOG.Views.Util
{
    /// <summary>
    /// Shows a date alone when its time of day is midnight, and adds seconds to the short time
    /// only when there are some.
    /// </summary>
    internal class PrettyDateTimeConverter : DateTimeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
            object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is DateTime)
            {
                DateTime date = (DateTime)value;
                DateTimeFormatInfo info = (culture != null ? culture : CultureInfo.CurrentCulture).DateTimeFormat;
                if (date.TimeOfDay == TimeSpan.Zero)
                    return date.ToString(info.ShortDatePattern, info);
                // Midnight has already returned the date alone; otherwise 14:30:00 uses the short
                // time pattern and 14:30:15 the long one, so seconds show only when there are
                // some.
                string time = date.Second == 0 ? info.ShortTimePattern : info.LongTimePattern;
                return date.ToString(info.ShortDatePattern + " " + time, info);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Shows a duration by its non-zero parts, such as "2d 4h 30m", and reads that form back
    /// (parts d, h, m and s, in any order) as well as the usual "d.hh:mm:ss".
    /// </summary>
    internal class PrettyTimeSpanConverter : TimeSpanConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
            object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is TimeSpan)
            {
                TimeSpan span = (TimeSpan)value;
                // The sign is written once up front and Duration() drops it, so every part below
                // is non-negative: minus 1 day 2 hours gives "-1d 2h".
                StringBuilder text = new StringBuilder(span < TimeSpan.Zero ? "-" : "");
                span = span.Duration();
                Append(text, span.Days, "d");
                Append(text, span.Hours, "h");
                Append(text, span.Minutes, "m");
                Append(text, span.Seconds, "s");
                // A length of 0 or 1 means no part was non-zero (empty text or a lone "-"), as for
                // zero or any span under one second, shown as "0m".
                return text.Length <= 1 ? "0m" : text.ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        private static void Append(StringBuilder text, int count, string unit)
        {
            if (count == 0)
                return;
            // Parts are separated by a space, but none follows a lone leading "-", so minus two
            // hours gives "-2h".
            if (text.Length > 1 || (text.Length == 1 && text[0] != '-'))
                text.Append(' ');
            text.Append(count.ToString(CultureInfo.InvariantCulture)).Append(unit);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                text = text.Trim();
                bool negative = text.StartsWith("-");
                string[] parts = text.TrimStart('-').Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                TimeSpan span = TimeSpan.Zero;
                foreach (string part in parts)
                {
                    double count;
                    // The last character of a part is its unit and the rest a number in the
                    // culture, so "1.5h" adds 90 minutes; repeated units add up. An empty string
                    // gives zero.
                    string unit = part.Substring(part.Length - 1);
                    if (!double.TryParse(part.Substring(0, part.Length - 1), NumberStyles.Float,
                        culture != null ? culture : CultureInfo.CurrentCulture, out count))
                        return base.ConvertFrom(context, culture, value);
                    switch (unit)
                    {
                    case "d": span += TimeSpan.FromDays(count); break;
                    case "h": span += TimeSpan.FromHours(count); break;
                    case "m": span += TimeSpan.FromMinutes(count); break;
                    case "s": span += TimeSpan.FromSeconds(count); break;
                    default: return base.ConvertFrom(context, culture, value);
                    }
                }
                // The sign applies to the total, so "-1d 2h" is minus 26 hours.
                return negative ? span.Negate() : span;
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
