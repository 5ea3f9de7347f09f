using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Texts by key in the player's language. Chinese systems get CN, every other language EN.
    /// The table is read from StreamingAssets/Language/&lt;LanguageType&gt;.json on first use.
    /// </summary>
    public static class LTLocalization
    {
        private static LTLocalizationData languageData;

        public static LanguageType LanguageType
        {
            get
            {
                switch (Application.systemLanguage)
                {
                    case SystemLanguage.Chinese:
                    case SystemLanguage.ChineseSimplified:
                    case SystemLanguage.ChineseTraditional:
                        return LanguageType.CN;
                    default:
                        return LanguageType.EN;
                }
            }
        }

        /// <summary>
        /// A key missing from the table gives the key itself.
        /// </summary>
        public static string GetText(string key)
        {
            if (languageData == null)
            {
                string path = Application.streamingAssetsPath + "/Language/" + LanguageType + ".json";
                languageData = SaveHelper.ReadData(path);
            }
            string text;
            if (languageData.LanguageData.TryGetValue(key, out text))
            {
                return text;
            }
            return key;
        }
    }
}
