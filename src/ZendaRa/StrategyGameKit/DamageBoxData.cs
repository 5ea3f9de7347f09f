/*
 * Serializable damage-box record covering damage rate, target type, box shape, offset and size,
 * and timing. It also holds shifts for the attacker and target, blast-up and hold settings,
 * effects, an optional buff id and a tone.
 */
using System;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	[Serializable]
	public class DamageBoxData
	{
		public string id;
		public float damageRate;
		public TargetType targetType;
		public BoxType boxType;
		public Vector3 offset;
		public Vector2 boxSize;
		public ParticleType effectId;
		public float effectDelayTime;
		public float delayTime;
		public float duration;
		public float parentShiftTime;
		public float parentShift;
		public bool canBlastUp;
		public float blastUpHeigh;
		public float targetShiftTime;
		public float targetShift;
		public float targetHoldDuration;
		public ParticleType targetEffectId;
		public string buffId;
		public ToneType toneId;
	}
}
