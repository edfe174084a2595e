using System;
using System.Collections;
using System.IO;
using LitJson;

public class LocalizeString
{
    private static IDictionary strings;

    /// <summary>
    /// The English text of the key, or string.Empty when the key is unknown.
    /// </summary>
    public static string LocalizeStringKey(string key)
    {
        if (strings == null)
        {
            strings = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "strings.json")));
        }
        return strings.Contains(key) ? strings[key].ToString() : string.Empty;
    }
}
