/*
 * Load results with explicit codes: zero for SUCCESS, nonzero for each failure.
 */
namespace ZendaRa
{
    public enum LoadEvenetType
    {
        SUCCESS = 0,

        NETWORK_TIMEOUT = 1,

        SERVER_ERROR = 2,
    }

}
