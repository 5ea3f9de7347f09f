/*
 * Three rotate modes; an unset field defaults to Tangent, value zero.
 */
namespace Spine {
	public enum RotateMode {
		Tangent, Chain, ChainScale
	}
}
