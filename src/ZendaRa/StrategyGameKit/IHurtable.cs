/*
 * Contract for objects that receive damage through a DamageInfo argument.
 */
namespace ZendaRa.StrategyGameKit {
    public interface IHurtable
    {
        void Damage(DamageInfo info);
    }
}
