/*
 * Four claim timer kinds; DailyGift is zero and therefore the default.
 */
namespace ZendaRa
{
    public enum ClaimTimerType
    {
        DailyGift,
        RecruitingRefresh,
        SpecialReward,
        SpecialRewardPeriod,
    }

}
