/*
 * Serializable record for one attack, looked up by id, holding its type, display text, icon,
 * animation, segments string, cooldown and active flags.
 */
using UnityEngine;
using System;

namespace ZendaRa.StrategyGameKit
{
	[Serializable]
	public class AttackData
	{
		public string id;
		public AttackType attackType;
		public PropType propType;
		public bool startActive;
		public string name;
		public string description;
		public string skillDescription;
		public string icon;
		public AnimationState animation;
		public string segments;
		public float coolDownTime;
		public bool isActive;
	}
}
