using System;
using System.Globalization;

namespace ILOG.Views.Util
{
    /// <summary>
    /// The format provider of DateTime columns: the date formats of the given culture, or of
    /// the current culture for a null provider.
    /// </summary>
    internal static class ExtendedDateTimeFormatInfo
    {
        public static IFormatProvider GetInstance(IFormatProvider provider)
        {
            return DateTimeFormatInfo.GetInstance(provider);
        }
    }

    /// <summary>
    /// The format provider of TimeSpan columns: the given culture, or the current culture for a
    /// null provider, under which the TimeSpan format strings ("c", "g", "hh\:mm" ...) apply.
    /// </summary>
    internal static class ExtendedTimeSpanFormatInfo
    {
        public static IFormatProvider GetInstance(IFormatProvider provider)
        {
            CultureInfo culture = provider as CultureInfo;
            return culture != null ? culture : CultureInfo.CurrentCulture;
        }
    }
}
