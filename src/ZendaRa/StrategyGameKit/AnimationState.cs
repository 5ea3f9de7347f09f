namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 角色动画状态
    /// </summary>
    public enum AnimationState
    {
        NONE,//无动画

        ATTACK = 100, //攻击

        /// <summary>
        /// IDLE is 200, and the members after it count up: WALK 201, JUMP 202, BLASTUP 203, DAMAGE
        /// 204.
        /// </summary>
        IDLE = 200,     //待机
        WALK,           //行走
        JUMP,           //跳跃
        BLASTUP,        //爆飞
        DAMAGE,         //受伤
    }
}
