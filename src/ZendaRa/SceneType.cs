namespace ZendaRa
{
    /// <summary>
    /// STARTSCENE is declared last, so its value is 2 even though it is the first scene.
    /// </summary>
    public enum SceneType
    {
        /// <summary>
        /// Home场景
        /// </summary>
        HOMESCENE,

        /// <summary>
        /// 战斗场景
        /// </summary>
        FIGHTSCENE,
        /// <summary>
        /// 加载场景.首个场景
        /// </summary>
        STARTSCENE,
    }



}
