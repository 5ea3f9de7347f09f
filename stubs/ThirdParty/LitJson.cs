// Stand-in for a LitJson build that has the JsonData members ValueAsObject and ValueAsString.
using System.Collections.Generic;

namespace LitJson
{
    /// <summary>
    /// Reads a JsonData as a plain value: an object as its members, a string as its text.
    /// </summary>
    public static class JsonDataExtension
    {
        public static Dictionary<string, JsonData> ValueAsObject(this JsonData jsonData)
        {
            Dictionary<string, JsonData> members = new Dictionary<string, JsonData>();
            foreach (string key in jsonData.Keys)
            {
                members.Add(key, jsonData[key]);
            }
            return members;
        }

        public static string ValueAsString(this JsonData jsonData)
        {
            return (string)jsonData;
        }
    }
}
