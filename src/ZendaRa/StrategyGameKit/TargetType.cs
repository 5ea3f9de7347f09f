/*
 * Skill target kinds valued zero to five; None is the default zero.
 */
namespace ZendaRa.StrategyGameKit {
	/// <summary>
	/// 技能攻击目标类型
	/// </summary>
	public enum TargetType {
		None,
		Myself = 1,
		Teammate = 2,
		Opponent = 3,
		All = 4,
		NearestOpponent = 5
	}
}
