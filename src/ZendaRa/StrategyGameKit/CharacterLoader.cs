/*
 * Builds each squad from an array of character ids and places the characters in a row at a fixed
 * height. It also sets their draw order and blood panels and counts how many slots are filled.
 * Init must be called before GenerateOneTeam so the team lists exist. PositionRegression later
 * lines up the surviving player characters from the camera's screen limit.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// Spawns both squads and keeps them in lists. Instance is the most recently awakened loader
	/// and is cleared when that loader is destroyed.
	/// </summary>
	public class CharacterLoader : MonoBehaviour
	{
		const float CHARACTER_GAP = 1.0f;
		const float CHARACTER_POSITION_Y = -1.78f;
		public static CharacterLoader Instance;

		void Awake(){
			Instance = this;
		}

		void OnDestroy()
		{
			if (Instance == this) {
				Instance = null;
			}
		}

		public List<Character> OpponentTeamList {
			get;
			protected set;
		}

		public List<Character> PlayerTeamList {
			get;
			protected set;
		}

		/// <summary>
		/// Set to the number of slots not equal to "-1" when the player team is generated.
		/// </summary>
		public int ActivePlayer {
			get;
			set;
		}

		public int ActiveOpponent {
			get;
			set;
		}

		public void Init()
		{
			PlayerTeamList = new List<Character> ();
			OpponentTeamList = new List<Character> ();
		}

		/// <summary>
		/// Player ids are looked up among owned characters, and opponent ids among templates by
		/// model id. Every entry must parse as an integer or int.Parse throws. Negative entries are
		/// skipped when spawning, but only exactly "-1" is left out of the active count.
		/// </summary>
		public void GenerateOneTeam (string[] teamArray, float basePositionX, CharacterType characterType)
		{
			Dictionary<string, CharacterData> characterDataDictionary = null;
			if (characterType == CharacterType.Player) {
				var characterNumber = 0;
				for (int i = 0; i < teamArray.Length; i++) {
					if (!teamArray [i].Equals ("-1")) {
						characterNumber++;
					}
				}
				ActivePlayer = characterNumber;
				characterDataDictionary = StrategyGameData.Instance.characterDataConfig.characterDataDictionary;
				
			} else if (characterType == CharacterType.Opponent) {
				var characterNumber = 0;
				for (int i = 0; i < teamArray.Length; i++) {
					if (!teamArray[i].Equals("-1")) {
						characterNumber++;
					}
				}
				ActiveOpponent = characterNumber;
				characterDataDictionary = StrategyGameData.Instance.characterDataConfig.opponentDataDictionary;
			}
			for (int i = 0; i < teamArray.Length; i++) {
				var characterId = teamArray [i];
				if(int.Parse(characterId) < 0) {
					continue;
				}
				var characterDataResourcePath = characterDataDictionary [characterId].resourcePath;
				var characterPrefab = Resources.Load (characterDataResourcePath) as GameObject;
				var characterGameObject = Instantiate (characterPrefab);
				characterGameObject.transform.localScale = Vector3.one;
				var character = characterGameObject.GetComponent<Character> ();
				if (characterType == CharacterType.Player) {
					// Players are placed right to left as the index rises: with 3 slots and base x
					// 0, slot 0 sits at x 3 and slot 2 at x 1. Draw order equals the index.
					characterGameObject.transform.localPosition = new Vector3 (basePositionX + (teamArray.Length - i) * CHARACTER_GAP, CHARACTER_POSITION_Y, 0);
					characterGameObject.transform.GetChild (1).GetComponent< MeshRenderer> ().sortingOrder = i;
					character.SortingOrder = i;
				} else {
					characterGameObject.transform.localPosition = new Vector3 (basePositionX - i * CHARACTER_GAP, CHARACTER_POSITION_Y, 0);
					// Opponents go left from the base, one gap per slot, with draw order 7 - i, so
					// earlier slots draw on top.
					characterGameObject.transform.GetChild (1).GetComponent< MeshRenderer> ().sortingOrder = 7 - i;
					character.SortingOrder = 7 - i;
				}
				character.Initialize (characterType, characterId);
				if (characterType == CharacterType.Player) {
					PlayerTeamList.Add (character);
					// Blood panels start full, with current and max both set to MaxBlood; the last
					// flag is true only for players.
					characterGameObject.GetComponent<BloodPanel> ().Init (character.SortingOrder, character.MaxBlood, character.MaxBlood, true);
				} else if (characterType == CharacterType.Opponent) {
					OpponentTeamList.Add (character);
					characterGameObject.GetComponent<BloodPanel> ().Init (character.SortingOrder, character.MaxBlood, character.MaxBlood, false);
				}
			}
		}

		/// <summary>
		/// Walks players from last to first, skipping dead ones, and packs the survivors left to
		/// right from the screen-limit x, one gap apart. The last living list entry ends up
		/// leftmost.
		/// </summary>
		public void PositionRegression(){
			int order = 0;
			for (int i = PlayerTeamList.Count - 1; i > -1; i--) {
				if (PlayerTeamList [i].State != CharacterState.DEAD) {
					PlayerTeamList [i].transform.localPosition = new Vector3 (CameraMove.Instance.ScreenLimitation.x + order * CHARACTER_GAP, CHARACTER_POSITION_Y, 0);
					order++;
				}
			}
		}
	}
}
