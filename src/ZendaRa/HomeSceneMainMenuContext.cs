namespace ZendaRa
{
    /// <summary>
    /// Context for the home menu, tied to the "HomeSceneMainMenuView" UI type.
    /// </summary>
    public class HomeSceneMainMenuContext : BaseContext
    {
        public HomeSceneMainMenuContext() : base(Singleton<UIManager>.Instance.GetUIType("HomeSceneMainMenuView"))
        {
        }
    }
}
