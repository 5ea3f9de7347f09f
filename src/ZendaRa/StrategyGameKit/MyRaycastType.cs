/*
 * Combinable raycast flags, one bit each; ALL equals 15, and ANY is an alias of it.
 */
namespace ZendaRa.StrategyGameKit {
	public enum MyRaycastType {
		NONE = 0,
		SIDE_LEFT = 1 << 0,
		SIDE_RIGHT = 1 << 1,
		FOOT = 1 << 2,
		HEAD = 1 << 3,

		SIDES = SIDE_LEFT | SIDE_RIGHT,
		ALL = SIDE_LEFT | SIDE_RIGHT | FOOT | HEAD,
		ANY = ALL
	}
}
