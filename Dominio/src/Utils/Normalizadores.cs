using System.Globalization;
using System.Linq;
using System.Text;

namespace Doctus.Utils.Text
{
    /// <summary>
    /// Text helpers for links and documents.
    /// </summary>
    public static class Normalizadores
    {
        /// <summary>
        /// Slug for a friendly link: lower case, accents dropped, each run of other characters one
        /// hyphen, none at the ends; e.g. "Copa X" gives "copa-x".
        /// </summary>
        public static string GerarUrlAmigavel(string texto)
        {
            var url = new StringBuilder();
            foreach (var c in (texto ?? string.Empty).Normalize(NormalizationForm.FormD).ToLowerInvariant())
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) == UnicodeCategory.NonSpacingMark)
                    continue;

                if ((c >= 'a' && c <= 'z') || (c >= '0' && c <= '9'))
                    url.Append(c);
                else if (url.Length > 0 && url[url.Length - 1] != '-')
                    url.Append('-');
            }
            return url.ToString().TrimEnd('-');
        }

        /// <summary>
        /// Only the digits of the text; empty for null.
        /// </summary>
        public static string SomenteNumeros(string texto)
        {
            return new string((texto ?? string.Empty).Where(c => c >= '0' && c <= '9').ToArray());
        }
    }
}
