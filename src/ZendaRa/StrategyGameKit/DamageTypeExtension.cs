/*
 * Gives DamageType an AsString extension that returns the value's ToString() name.
 */
namespace ZendaRa.StrategyGameKit {

	public static class DamageTypeExtension {
		
		public static string AsString(this DamageType type) {	

			return type.ToString();
		}
	}
	
}
