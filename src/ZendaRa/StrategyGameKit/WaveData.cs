/*
 * Serializable stage records. A wave is an array of id strings, and a stage lists waves with a
 * chance and a gold reward. A hunt stage holds four quality numbers and a reward, and the mission
 * config holds the current game mode.
 */
using System;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	[Serializable]
	public class WaveData{
		public string[] oneWaveArray;
	}

	[Serializable]
	public class StageData{
		public int stageId;
		public float chance;
		public WaveData[] allWaveArray;
		public int goldReward;
	}

	[Serializable]
	public class HuntStageData{
		public int stageId;
		public int qualityMonster0;
		public int qualityMonster1;
		public int qualityMonster2;
		public int qualityMonster3;
		public int goldReward;
	}

	[Serializable]
	public class MissionConfig{
		[HideInInspector]
		public GameMode currentGameMode;
	}
}
