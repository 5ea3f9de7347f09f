/*
 * Central game-data asset that publishes itself as Instance. On Init it loads the profile and
 * owned characters through its DatabaseAccess and builds the attack lookup tables.
 */
using System;
using UnityEngine;
using Debug = UnityEngine.Debug;
using System.Collections.Generic;
using UObject = UnityEngine.Object;

namespace ZendaRa.StrategyGameKit
{
	public class StrategyGameData : WriteableScriptableObject
	{
		public static StrategyGameData Instance;
		public StrategyGameProfile profile;
		public CharacterDataConfig characterDataConfig;
		public AttackDataConfig attackDataConfig;
		public List<CharacterComposeData> characterComposeDataList;
		public List<StageData> stageDataList;
		public List<HuntStageData> huntStageDataList;
		public MissionConfig missionConfig;
		public ColliderBoxConfig colliderBoxConfig;

		/// <summary>
		/// Load pre-defined data and user data
		/// </summary>
		public override void Init(){
			// Instance is assigned before the profile and configs initialise, so code they call
			// can already reach it.
			base.Init ();
			Instance = this;
			profile.Init (DatabaseAccess);
			characterDataConfig.Init (DatabaseAccess);
			attackDataConfig.Init ();
		}
	}
}
