/*
 * Serializable projectile record covering targeting and pass-through mode, box shape and offsets,
 * delay, travel distance and speed. It also holds a prefab path, a damageBoxs string, a launch
 * tone and effect, a push on the attacker and a remark.
 */
using System;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	[Serializable]
	public class ProjectileData
	{
		public string id;
		public TargetType targetType;
		public PassThroughType passThroughType;
		public Vector3 offset;
		public BoxType boxType;
		public Vector2 startOffset;
		public Vector2 boxSize;
		public float delayTime;
		public float distance;
		public float speed;
		public string resourcePath;
		public string damageBoxs;
		public ToneType toneId;
		public ParticleType launchEffectId;
		public float parentShiftTime;
		public float parentShift;
		public string remark;
	}
}
