/*
 * Four blend modes; Normal is value zero, which makes it the enum's default.
 */
namespace Spine {
	public enum BlendMode {
		Normal, Additive, Multiply, Screen
	}
}
