using ZendaRa.StrategyGameKit;

namespace ZendaRa
{
    /// <summary>
    /// Context of the fight screen, tied to the "FightView" UI type. It is made when the fight
    /// starts, before any result moves MissionDay or HuntDay on, so it keeps the fight's mode and
    /// the gold a win pays: the stage's goldReward in story mode, the hunt day's in a hunt.
    /// </summary>
    public class FightContext : BaseContext
    {
        public GameMode gameMode;
        public int goldReward;

        public FightContext() : base(Singleton<UIManager>.Instance.GetUIType("FightView"))
        {
            StrategyGameData data = StrategyGameData.Instance;
            gameMode = data.missionConfig.currentGameMode;
            if (gameMode == GameMode.Hunt)
            {
                goldReward = data.huntStageDataList[data.profile.HuntDay].goldReward;
            }
            else
            {
                goldReward = data.stageDataList[data.profile.MissionDay].goldReward;
            }
        }
    }
}
