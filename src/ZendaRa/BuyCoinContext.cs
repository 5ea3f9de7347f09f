namespace ZendaRa
{
    /// <summary>
    /// The buy-coin buttons' name for the coin shop: it opens CoinView like CoinContext.
    /// </summary>
    public class BuyCoinContext : CoinContext
    {
    }
}
