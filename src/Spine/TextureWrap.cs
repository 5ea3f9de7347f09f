/*
 * Three wrap modes; MirroredRepeat is zero, so it is the default, not Repeat.
 */
namespace Spine {
	public enum TextureWrap {
		MirroredRepeat, ClampToEdge, Repeat
	}
}
