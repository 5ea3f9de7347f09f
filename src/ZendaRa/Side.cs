/*
 * Nine sides including corners; Null is zero and the default value.
 */
namespace ZendaRa {
	public enum Side {
		Null, Top, Bottom, Right, Left, TopRight, TopLeft, BottomRight, BottomLeft
	}
}
