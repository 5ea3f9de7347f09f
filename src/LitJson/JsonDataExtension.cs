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

        /// <summary>
        /// A value that is not a string gives its JSON text.
        /// </summary>
        public static string ValueAsString(this JsonData jsonData)
        {
            if (jsonData.IsString)
            {
                return (string)jsonData;
            }
            return jsonData.ToJson();
        }
    }
}
