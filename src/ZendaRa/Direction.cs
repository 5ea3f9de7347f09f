/*
 * Seven directions; None, value zero, is what an unset field holds.
 */
namespace ZendaRa {
	public enum Direction {
		None, Up, Down, Left, Right, FRONTDOWN, BACKDOWN
	}
}
