/*
 * Declares a single parameterless Update method for types that implement it.
 */
namespace Spine {
	public interface IUpdatable {
		void Update ();
	}
}
