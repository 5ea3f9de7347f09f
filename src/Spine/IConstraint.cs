/*
 * Declares an updatable item that also exposes a read-only integer Order.
 */
namespace Spine {
	public interface IConstraint : IUpdatable {
		int Order { get; }
	}
}
