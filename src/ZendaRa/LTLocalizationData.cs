/*
 * Holds one language's key-to-text pairs: FromJsonData fills them from a parsed LitJson object,
 * and ToString writes a single-quoted JSON-like string that SaveHelper stores in a file.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

namespace ZendaRa
{
    public class LTLocalizationData
    {
        public string LanguageType;
        public Dictionary<string, string> LanguageData = new Dictionary<string, string> ();

        public LTLocalizationData ()
        {
        }

        public override string ToString ()
        {
            string str = "{'LanguageType':'" + this.LanguageType + "'";
            List<string> listKey = new List<string> (LanguageData.Keys);
            for (int i = 1; i < listKey.Count; i++) {
                str += ",'" + listKey [i] + "':'" + LanguageData [listKey [i]] + "'";
            }
            str += "}";
            return str;
        }

        /// <summary>
        /// Each property of the JSON object becomes a dictionary entry and LanguageType is not
        /// assigned here; Add throws if a key is already present, so a second call with overlapping
        /// keys fails.
        /// </summary>
        public void FromJsonData (JsonData jd)
        {
            Dictionary<string, JsonData> data = (Dictionary<string, JsonData>)jd.ValueAsObject ();
                
            foreach (var item in data) {
                LanguageData.Add (item.Key, item.Value.ValueAsString ());
            }
        }
    }
}
