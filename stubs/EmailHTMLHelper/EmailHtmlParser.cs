// Stand-in for the EmailHTMLHelper library (not served by any registry): fills #KEY# placeholders of a mail body.
namespace EmailHTMLHelper;

public static class EmailHtmlParser
{
    public static string BuildEmailBodyPlaceHolder(string body, IDictionary<string, string> values)
    {
        var result = body ?? "";
        foreach (var pair in values ?? new Dictionary<string, string>())
        {
            result = result.Replace($"#{pair.Key}#", pair.Value ?? "");
        }

        return result;
    }
}
