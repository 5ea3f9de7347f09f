namespace ZendaRa.StrategyGameKit {

	/// <summary>
	/// 穿透类型
	/// </summary>
	public enum PassThroughType {
		/// <summary>
		/// NotPass is 0, so any pass-through mode has to be set explicitly.
		/// </summary>
		NotPass,		//不穿透
		DamagePass,		//受伤穿透
		NoDamagePass,	//非受伤穿透
	}
}
