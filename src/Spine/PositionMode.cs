/*
 * Two position modes; Fixed is zero, so it is the default.
 */
namespace Spine {
	public enum PositionMode {
		Fixed, Percent
	}
}
