namespace ZendaRa
{
    /// <summary>
    /// These two-letter codes are not ISO 639; GE, SP, TA and TK differ from it.
    /// </summary>
    public enum LanguageType
    {
         EN,      
         CN,
         FR,      //French
         GE,      //German
         IT,      //Italian
         RU,      //Russian
         SP,      //Spanish  
         PT,      //Portuguese
         TA,      //Thai
         TK,      //Turkish

    }


}
