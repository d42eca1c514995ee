using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts in the player's language. The keys are the English texts; a table "Localization_LANGUAGE"
/// in Resources, one "key=text" a line, gives the others. Without a table or a line the key is
/// shown.
/// </summary>
public static class XLocalization
{
    private static Dictionary<string, string> table;

    public static string Get(string key)
    {
        if (table == null)
        {
            table = new Dictionary<string, string>();
            TextAsset asset = Resources.Load<TextAsset>("Localization_" + Application.systemLanguage);
            if (asset != null)
            {
                foreach (string line in asset.text.Split('\n'))
                {
                    int i = line.IndexOf('=');
                    if (i > 0)
                    {
                        table[line.Substring(0, i)] = line.Substring(i + 1).Trim().Replace("\\n", "\n");
                    }
                }
            }
        }

        string text;
        return key != null && table.TryGetValue(key, out text) ? text : key;
    }
}
