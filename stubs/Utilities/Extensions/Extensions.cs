// Stand-in for the Utilities library (not served by any registry): small object and string helpers.
using System.Text;

namespace Utilities.Extensions;

public static class Extensions
{
    public static IDictionary<string, string> ToKeyValue(this object o)
    {
        var values = new Dictionary<string, string>();
        if (o == null)
        {
            return values;
        }

        foreach (var property in o.GetType().GetProperties().Where(x => x.CanRead && x.GetIndexParameters().Length == 0))
        {
            values[property.Name] = property.GetValue(o)?.ToString() ?? "";
        }

        return values;
    }

    public static string GetInitials(this string s, int count)
    {
        if (string.IsNullOrWhiteSpace(s))
        {
            return "";
        }

        var words = s.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        return string.Concat(words.Take(count).Select(w => char.ToUpperInvariant(w[0])));
    }

    public static string SplitByUpperCase(this string s, bool toLower, string separator)
    {
        if (string.IsNullOrEmpty(s))
        {
            return s ?? "";
        }

        var builder = new StringBuilder();
        for (var i = 0; i < s.Length; i++)
        {
            if (i > 0 && char.IsUpper(s[i]) && char.IsLetterOrDigit(s[i - 1]) && !char.IsUpper(s[i - 1]))
            {
                builder.Append(separator);
            }

            builder.Append(s[i]);
        }

        return toLower ? builder.ToString().ToLowerInvariant() : builder.ToString();
    }
}
