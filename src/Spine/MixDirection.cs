/*
 * Two-valued direction enum; In is zero and therefore the default.
 */
namespace Spine {
	public enum MixDirection {
		In, Out
	}
}
