/*
 * Three pose values with an explicit int backing; Setup is zero.
 */
namespace Spine {
	public enum MixPose : int {
		Setup,
		Current,
		CurrentLayered
	}
}
