/*
 * Event arguments wrapping a DamageInfo. The parameterless form leaves it null, and
 * UpdateDamageInfoEventArgs lets one instance be reused for a new hit.
 */
using System;

namespace ZendaRa.StrategyGameKit
{
	public class DamageInfoEventArgs : EventArgs
	{
		public DamageInfoEventArgs() : base()
		{

		}

		public DamageInfoEventArgs(DamageInfo damageInfo)
		{
			this.DamageInfo = damageInfo;
		}

		public DamageInfo DamageInfo {
			get;
			protected set;
		}

		public virtual void UpdateDamageInfoEventArgs(DamageInfo damageInfo)
		{
			this.DamageInfo = damageInfo;
		}
	}
}
