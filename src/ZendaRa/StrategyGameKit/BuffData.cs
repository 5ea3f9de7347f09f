/*
 * Serializable buff record with a type, duration, value, tick interval, particle effect and skill
 * level, looked up by id.
 */
using System;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	[Serializable]
	public class BuffData
	{
		public string id;
		public BuffType buffType;
		public float duration;
		public float value;
		public float interval;
		public ParticleType effectId;
		public int skillLevel;
	}
}
