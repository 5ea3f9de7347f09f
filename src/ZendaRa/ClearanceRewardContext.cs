namespace ZendaRa
{
    /// <summary>
    /// Context for the clearance reward screen, tied to the "ClearanceRewardView" UI type.
    /// </summary>
    public class ClearanceRewardContext : BaseContext
    {
        public ClearanceRewardContext() : base(Singleton<UIManager>.Instance.GetUIType("ClearanceRewardView"))
        {
        }
    }
}
