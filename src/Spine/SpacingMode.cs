/*
 * Three spacing modes; Length takes zero and is the default value.
 */
namespace Spine {
	public enum SpacingMode {
		Length, Fixed, Percent
	}
}
