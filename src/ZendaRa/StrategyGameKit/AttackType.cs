/*
 * Attack kinds; NONE comes last with value three, so the default is NormalAttack.
 */
namespace ZendaRa.StrategyGameKit
{
    public enum AttackType
    {
        NormalAttack,   //普通攻击
        Skill,          //技能
        PassiveAttack,  //被动攻击
        NONE,
    }
}
