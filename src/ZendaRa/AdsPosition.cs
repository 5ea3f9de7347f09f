namespace ZendaRa
{
    /// <summary>
    /// Where an interstitial is requested. GameMiddle is the break between two fights.
    /// </summary>
    public enum AdsPosition
    {
        GameMiddle,
    }
}
