/*
 * Carries the damage box behind a hit into Damage, which reads the attacker and hit settings from
 * it.
 */
namespace ZendaRa.StrategyGameKit
{
	public class DamageInfo
	{
		private DamageBox damageBox;
		
		public DamageInfo(DamageBox damageBox)
		{
			this.damageBox = damageBox;
		}
		
		public DamageBox DamageBox
		{
			get
			{
				return damageBox;
			}
		}
	}
}
