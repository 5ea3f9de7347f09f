using System;

namespace ZendaRa
{
    /// <summary>
    /// A game object unlocked by watching ads. With adsNotAccumulate each finished ad is counted
    /// in AdsFinished; adsNeed is the number of ads it takes.
    /// </summary>
    [Serializable]
    public class ZendaRaObject
    {
        public bool adsNotAccumulate;
        public int adsNeed;

        public int AdsFinished { get; set; }
    }
}
