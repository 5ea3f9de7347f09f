/*
 * Five coin pack product kinds, numbered zero through four by position.
 */
namespace ZendaRa
{
    public enum IapProductType
    {
        COIN_PACK0,
        COIN_PACK1,
        COIN_PACK2,
        COIN_PACK3,
        COIN_PACK4,
    }
}
