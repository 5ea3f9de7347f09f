namespace Spine.Unity {
	/// <summary>
	/// Files that also import ZendaRa.StrategyGameKit see a second AnimationState type, so qualify
	/// the name there.
	/// </summary>
	public interface IAnimationStateComponent {
		AnimationState AnimationState { get; }
	}
}
