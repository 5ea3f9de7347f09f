using UnityEngine;

namespace ZendaRa.StrategyGameKit {

	/// <summary>
	/// An effect added to a character by a damage box. Each subclass removes itself when done.
	/// </summary>
	public class Buff : MonoBehaviour {

		protected BuffData buffData;
		protected Character character;

		public virtual void Init(BuffData buffData, Character character) {
			this.buffData = buffData;
			this.character = character;
		}
	}
}
