using System;

namespace ZendaRa
{
    /// <summary>
    /// A coin pack of the store. productId is the store's product id, priceTag the price shown
    /// on its button and coinCount the gold granted once it is paid.
    /// </summary>
    [Serializable]
    public class IapProduct
    {
        public string productId;
        public string priceTag;
        public int coinCount;
    }
}
