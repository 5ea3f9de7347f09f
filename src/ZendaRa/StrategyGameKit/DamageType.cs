/*
 * Eight damage kinds numbered by position; NONE is zero and the default.
 */
namespace ZendaRa.StrategyGameKit
{
    public enum DamageType
    {
        NONE,
        BLOOD,
        ENERGY_MAX,
        ENERGY_TIME,
        MANUAL_TIME,
        NORMAL_TIME,
        ATTACK,
        DEFENCE,
    }
}
