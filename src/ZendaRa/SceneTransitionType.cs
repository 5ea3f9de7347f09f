namespace ZendaRa
{
    /// <summary>
    /// 场景转换效果
    /// </summary>
    public enum SceneTransitionType
    {
        /// <summary>
        /// TILES is 0 and so is the default transition.
        /// </summary>
        TILES,
        PIXEL,
        DOOR,
    }
}
