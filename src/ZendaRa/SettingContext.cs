namespace ZendaRa
{
    /// <summary>
    /// Context for the settings screen, tied to the "SettingView" UI type.
    /// </summary>
    public class SettingContext : BaseContext
    {
        public SettingContext() : base(Singleton<UIManager>.Instance.GetUIType("SettingView"))
        {
        }
    }
}
