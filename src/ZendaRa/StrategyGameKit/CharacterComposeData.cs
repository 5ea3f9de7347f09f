/*
 * Serializable record linking a character id to two compose strings, a gold cost, a success rate
 * and a second gold amount.
 */
using System;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	[Serializable]
	public class CharacterComposeData
	{
		public string characterId;
		public string characterCompose1;
		public string characterCompose2;
		public int gold;
		public float successRate;
		public int successNeedGold;
	}
}
