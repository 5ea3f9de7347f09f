namespace ZendaRa.StrategyGameKit {
	/// <summary>
	/// 角色状态
	/// </summary>
	public enum CharacterState {
		/// <summary>
		/// Declaration order is not a progression: DEAD is 4, yet BEATUP and STANDSTILL come after
		/// it.
		/// </summary>
		DEFAULT,		//默认状 除去DAMAGED和DEAD和SKILL状态，默认状态下角色都可施放技能
		GROUND,			//刚效果作用到角色身上，僵硬状 默认状态下的子状态
		AIR,			//角色被击中
		DAMAGED,		//角色受伤 除去STANDSTILL和DEAD状态，受伤状态下角色不能施放技能，但动作可以。
		DEAD,			//角色死亡 终态，无法逆转。 
		BEATUP,			//血较少，被击倒的状态
		STANDSTILL,		//当角色血量不够多时出现，角色濒死状态 受伤状态下的子状态 准备击倒
	}
}
