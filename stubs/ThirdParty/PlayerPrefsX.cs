// Stand-in for PlayerPrefsX (the ArrayPrefs2 script): string arrays kept in one PlayerPrefs string
// as "<count>:" followed by the items, each ended by '|', with '\' and '|' escaped by '\'.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool SetStringArray(string key, string[] stringArray)
    {
        var builder = new StringBuilder();
        builder.Append(stringArray.Length).Append(':');
        foreach (string item in stringArray)
        {
            foreach (char character in item ?? string.Empty)
            {
                if (character == '\\' || character == '|')
                {
                    builder.Append('\\');
                }
                builder.Append(character);
            }
            builder.Append('|');
        }
        PlayerPrefs.SetString(key, builder.ToString());
        return true;
    }

    /// <summary>An empty array when the key is missing or does not hold a string array.</summary>
    public static string[] GetStringArray(string key)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return new string[0];
        }
        string value = PlayerPrefs.GetString(key);
        int colon = value.IndexOf(':');
        int count;
        if (colon < 0 || !int.TryParse(value.Substring(0, colon), out count) || count < 0)
        {
            Debug.LogError("Corrupt preference file for " + key);
            return new string[0];
        }
        var items = new List<string>(count);
        var item = new StringBuilder();
        for (int i = colon + 1; i < value.Length; i++)
        {
            char character = value[i];
            if (character == '\\' && i + 1 < value.Length)
            {
                item.Append(value[++i]);
            }
            else if (character == '|')
            {
                items.Add(item.ToString());
                item.Length = 0;
            }
            else
            {
                item.Append(character);
            }
        }
        if (items.Count != count)
        {
            Debug.LogError("Corrupt preference file for " + key);
            return new string[0];
        }
        return items.ToArray();
    }
}
