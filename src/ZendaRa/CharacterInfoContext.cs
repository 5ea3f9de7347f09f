namespace ZendaRa
{
    /// <summary>
    /// Context for one monster's info page, tied to the "CharacterInfoView" UI type. The view
    /// reads the model id from Instance, the latest context made.
    /// </summary>
    public class CharacterInfoContext : BaseContext
    {
        public static CharacterInfoContext Instance;

        public string modelId;

        public CharacterInfoContext(string modelId) : base(Singleton<UIManager>.Instance.GetUIType("CharacterInfoView"))
        {
            Instance = this;
            this.modelId = modelId;
        }
    }
}
