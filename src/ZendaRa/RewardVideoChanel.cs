/*
 * Reward video channels; NONE is zero, so an unset value means no channel.
 */
namespace ZendaRa
{
    public enum RewardVideoChanel
    {
        NONE,
        UNITY,      
        ADMOB, 
        CHARTBOOST,
    }
}
