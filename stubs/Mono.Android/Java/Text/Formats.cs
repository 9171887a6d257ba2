// Stand-in for the Android platform API (Mono.Android): Java.Text SimpleDateFormat and DecimalFormat.
using System.Globalization;

namespace Java.Text
{
    public class SimpleDateFormat : Java.Lang.Object
    {
        readonly string m_pattern;

        /// <summary>
        /// Only 'a' is translated; other letters keep their .NET meanings.
        /// </summary>
        public SimpleDateFormat(string pattern) { m_pattern = pattern.Replace("a", "tt"); }

        public string Format(Java.Util.Date date) => date.LocalTime.ToString(m_pattern, CultureInfo.InvariantCulture);
    }

    public class DecimalFormat : Java.Lang.Object
    {
        readonly string m_pattern;

        public DecimalFormat(string pattern) { m_pattern = pattern; }

        public string Format(double number) => number.ToString(m_pattern, CultureInfo.InvariantCulture);
    }
}
