/*
 * Event arguments reporting whether an in-app purchase succeeded and which IapProduct it
 * concerned.
 */
using System;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	public class IapEventArgs : EventArgs
	{
		public IapEventArgs(bool success, IapProduct product) : base ()
		{
			this.Success = success;
			this.IapProduct = product;
		}
		public virtual bool Success{ get; set; }
		public virtual IapProduct IapProduct { get; set; }
	}
}
