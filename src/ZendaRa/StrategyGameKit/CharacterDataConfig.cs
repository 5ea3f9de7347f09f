/*
 * Builds the character lookup tables. Templates are keyed by model id, and the opponent table is a
 * second dictionary over the same template objects. Owned characters are read from the character
 * table, each a clone of its template carrying the row id. They share the DbAccess passed to Init,
 * which AddCharacter and RemoveCharacter also use, so Init must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZendaRa.StrategyGameKit
{
	[Serializable]
	public class CharacterDataConfig
	{
		const int MAX_QUALITY_LENGTH = 4;
		DbAccess dbAccess;

		[UnityEngine.HideInInspector]
		public Dictionary<string, CharacterData> characterDataDictionary;
		[UnityEngine.HideInInspector]
		public Dictionary<string, CharacterData> opponentDataDictionary;
		public List<CharacterData> characterDataModelList;
		public Dictionary<string, CharacterData> characterDataModelDictionary;
		public List<List<string>> characterQualityList;

		public void Init(DbAccess dbAccess){
			this.dbAccess = dbAccess;
		    characterDataModelDictionary = characterDataModelList.ToDictionary (cd => cd.modelId, cd=>cd);
			opponentDataDictionary = characterDataModelList.ToDictionary (cd => cd.modelId, cd=>cd);
			characterDataDictionary = new Dictionary<string, CharacterData>();
			using (var reader = dbAccess.ReadFullTable ("character", string.Empty)) {
				while (reader.Read ()) {
					// The integer row id becomes the dictionary key as a string, for example row
					// 12 becomes "12".
					var id = reader.GetInt32(reader.GetOrdinal("id"))+string.Empty;
				    var modelId = reader.GetString(reader.GetOrdinal("model_id"));
					// A missing model id is logged, but the template indexer two lines below then
					// throws KeyNotFoundException.
					if(!characterDataModelDictionary.ContainsKey(modelId)){
						UnityEngine.Debug.LogError("角色模板表配置错误");
					}
					CharacterData characterData = new CharacterData();
					characterData.Clone(characterDataModelDictionary[modelId]);
					characterData.id = id;
					characterDataDictionary.Add(characterData.id, characterData);
					characterData.dbAccess = dbAccess;
				}
			}
			characterQualityList = new List<List<string>> ();
			for (int i = 0; i < MAX_QUALITY_LENGTH; i++) {
				characterQualityList.Add(new List<string>());
			}
			for (int i = 0; i < characterDataModelList.Count; i++) {
				var characterData = characterDataModelList[i];
				// Groups model ids into four buckets by quality; a template quality outside 0 to 3
				// throws ArgumentOutOfRangeException.
				characterQualityList[characterData.quality].Add(characterData.modelId);
			}
		}

	    public string AddCharacter(string modelId) {
			using (dbAccess.InsertIntoSpecific ("character", new string[]{ "model_id" }, new string[]{ modelId })) {
			}
			// The new row id is read right after the insert and becomes the dictionary key, so the
			// insert must come first.
			var id = dbAccess.GetLastInsertRowId ();
			if (!characterDataModelDictionary.ContainsKey(modelId)) {
				UnityEngine.Debug.LogError("角色模板表配置错误");
			}
			CharacterData characterData = new CharacterData();
			characterData.Clone(characterDataModelDictionary[modelId]);
			characterData.id = id;
			characterDataDictionary.Add(characterData.id, characterData);
			characterData.dbAccess = dbAccess;
			return id;
		}

		public void RemoveCharacter(string characterId){
			characterDataDictionary [characterId].RemoveFromDatabase ();
			characterDataDictionary.Remove (characterId);
		}
	}
}
