/*
 * Two pool inflation policies; INCREMENT, value zero, is the default.
 */
namespace ZendaRa
{
    public enum PoolInflationType
    {
        INCREMENT,
        DOUBLE
    }
}
