/*
 * Two data update modes; UPDATE is zero, so it is the default.
 */
namespace ZendaRa
{
    public enum XJOnlineGameDataUpdateMode
    {
        UPDATE,

        CLEAR_SERVER,

    }
}
