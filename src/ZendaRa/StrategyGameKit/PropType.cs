/*
 * Two prop kinds; Projectile is zero and the default value.
 */
namespace ZendaRa.StrategyGameKit {

	public enum PropType {
		Projectile,		//弹道技能，弹道道具
		DamageBox,		//群体伤害技能，包含技能中的法阵，眩晕，冰冻等效果的物体，场景中的宝箱，药包等道具。
	}
}
