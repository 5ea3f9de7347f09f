/*
 * Holds one player's gold, day counters and ad count, and mirrors each in a row of the SQLite
 * table profile keyed by id; the player team lives in PlayerPrefs instead. Init must run first: it
 * stores the DbAccess that every setter uses and loads the row into the backing fields. Each
 * setter writes its one column and falls back to InsertToDatabase when no row matched, so the
 * first write creates the row. Copy and Init fill fields without writing, and ResetData writes the
 * database and preferences directly without changing the in-memory counters.
 */
using ZendaRa;

using ZendaRa.StrategyGameKit;

using System;



using System.Data;

using Mono.Data.Sqlite;

using UnityEngine;



[Serializable]

public class StrategyGameProfile {

	/// <summary>
	/// When set, Init leaves the serialized team as it is and puts testMainMissionDay into
	/// missionDay.
	/// </summary>
	public bool testMode;

	public int testMainMissionDay;



	const string PLAYER_TEAM_KEY = "player_team";

	const int PLAYER_TEAM_MAX_SIZE = 4;



	public int stageIndex;

	public int id;



	[SerializeField]

	int gold;

	public int Gold {

		get {

			return gold;

		}

		set {

			// The change passed to goldRefreshEvent: going from 40 to 55 passes 15, and from 40 to
			// 30 passes -10. Listeners run before the new value reaches the database.
			int diff = value - gold;

			if(diff > 0)

			{

			}



			gold = value;

			if(goldRefreshEvent != null) {

				goldRefreshEvent(diff);

			}



			

			// The update targets this profile's row; when no row matches, InsertToDatabase writes
			// every field at once.
			int update_number = dbAccess.UpdateInto("profile", new string[]{"gold"}, new int[]{gold}, " id=" + id);

			if(update_number == 0)

			{

				InsertToDatabase();

			}

		}

	}



	[SerializeField]

	int missionDay;

	public int MissionDay{

		get {

			return missionDay;

		}

		set {

			missionDay = value;



			

			int update_number = dbAccess.UpdateInto("profile", new string[]{"mission_day"}, new int[]{missionDay}, " id=" + id);

			if(update_number == 0)

			{

				InsertToDatabase();

			}

		}

	}



	[SerializeField]

	int accumulatedDay;

	public int AccumulatedDay{

		get {

			return accumulatedDay;

		}

		set {

			accumulatedDay = value;



			

			int update_number = dbAccess.UpdateInto("profile", new string[]{"accumulated_day"}, new int[]{accumulatedDay}, " id=" + id);

			if(update_number == 0)

			{

				InsertToDatabase();

			}

		}

	}



	[SerializeField]

	int huntDay;

	public int HuntDay{

		get {

			return huntDay;

		}

		set {

			huntDay = value;



			

			int update_number = dbAccess.UpdateInto("profile", new string[]{"hunt_day"}, new int[]{huntDay}, " id=" + id);

			if(update_number == 0)

			{

				InsertToDatabase();

			}

		}

	}



	int adsCount;

	/// <summary>
	/// Every assignment is written to the database and then raises AdsFinishedEvent, even when the
	/// value is unchanged.
	/// </summary>
	public int AdsCount {

		get {

			return adsCount;

		}

		set {

			adsCount = value;



			int update_number = dbAccess.UpdateInto("profile", new string[]{"ads_count"}, new int[]{adsCount}, " id=" + id);

			if(update_number == 0)

			{

				InsertToDatabase();

			}



			if(AdsFinishedEvent != null )

			{

				AdsFinishedEvent();

			}

		}

	} 



	[SerializeField]

	string[] currentPlayerTeam;

	/// <summary>
	/// Saved only in PlayerPrefs under player_team, never in the database. The getter returns the
	/// live array, so edits to its elements are saved only when an array is assigned again.
	/// </summary>
	public string[] CurrentPlayerTeam {

		get {

			return currentPlayerTeam;

		}

		set {

			currentPlayerTeam = value;



			PlayerPrefsX.SetStringArray(PLAYER_TEAM_KEY, currentPlayerTeam);

		}

	}



	[HideInInspector]

	public Action AdsFinishedEvent;



	public Action<int> goldRefreshEvent;



	protected ZendaRa.DbAccess dbAccess;



	

	/// <summary>
	/// Reads the rows that match this.id, so id must be set before this call. If several rows
	/// match, the last one wins; if none match, the fields keep their earlier values.
	/// </summary>
	public void Init(ZendaRa.DbAccess dba)

	{

		dbAccess = dba;



		using(SqliteDataReader reader = dba.ReadFullTable(

			"profile", " where id = " + this.id))

		{

			while(reader.Read())

			{

	 

				gold = reader.GetInt32(reader.GetOrdinal("gold"));

				adsCount = reader.GetInt32(reader.GetOrdinal("ads_count"));

				missionDay =  reader.GetInt32(reader.GetOrdinal("mission_day"));

				accumulatedDay =  reader.GetInt32(reader.GetOrdinal("accumulated_day"));

				huntDay =  reader.GetInt32(reader.GetOrdinal("hunt_day"));

			}

		}

		
		if(!testMode) {
			currentPlayerTeam = PlayerPrefsX.GetStringArray(PLAYER_TEAM_KEY);
			// A stored team with fewer than four entries is replaced by four "-1" entries. A
			// longer team is kept as it is.
			if(currentPlayerTeam.Length < PLAYER_TEAM_MAX_SIZE) {
				currentPlayerTeam = new string[PLAYER_TEAM_MAX_SIZE] { "-1", "-1", "-1", "-1" };
			}
		} else {
			// Writes the field directly, so the test day is not saved to the database.
			missionDay = testMainMissionDay;
		}
	}



	/// <summary>
	/// Repeats the update with all six columns written as strings, and inserts a row only if that
	/// update also matched nothing. The reader returned by the insert is only disposed.
	/// </summary>
	void InsertToDatabase()

	{	

		int update_number = dbAccess.UpdateInto("profile",

			new string[]{"id", "gold", "ads_count",
			"mission_day", "accumulated_day", "hunt_day"},

				new string[]{id + string.Empty, gold + string.Empty, adsCount + string.Empty,  

					missionDay + string.Empty, accumulatedDay + string.Empty, huntDay + string.Empty},

				" id=" + id);

		if(update_number == 0)

		{

			using(SqliteDataReader reader = dbAccess.InsertIntoSpecific("profile",

				 new string[]{"id", "gold", "ads_count", 

				 "mission_day", "accumulated_day", "hunt_day"}, 

					new string[]{id + string.Empty, gold + string.Empty, adsCount + string.Empty,  

					missionDay + string.Empty, accumulatedDay + string.Empty, huntDay + string.Empty}))

			{

			}

		}

	}



	/// <summary>
	/// Fills the backing fields without any database write or event.
	/// </summary>
	public void Copy(int id, int gold, int missionDay, int accumulatedDay, int huntDay, int adsCount) {

		this.id = id;

		this.gold = gold;

		this.missionDay = missionDay;

		this.accumulatedDay = accumulatedDay;

		this.adsCount = adsCount;

		this.huntDay = huntDay;

	}



	public void ResetData()

	{

		// In the database row, sets gold to 40 and the three day columns to 0, and leaves
		// ads_count unchanged.
		dbAccess.UpdateInto("profile", new string[]{"gold", "mission_day", "accumulated_day", "hunt_day"}, 

			new int[]{40, 0, 0, 0}, " id=" + id);





		// These six keys are read before DeleteAll and written back after it, so they survive the
		// wipe. A key that was never set comes back as 0, which is GetInt's default.
		int historyBestScore = PlayerPrefs.GetInt("historybestscore");

		int cuprum_cup = PlayerPrefs.GetInt("cuprum_cup");

		int silver_cup = PlayerPrefs.GetInt("silver_cup");

		int gold_cup = PlayerPrefs.GetInt("gold_cup");

		int monster_cup = PlayerPrefs.GetInt("monster_cup");

		int guide = PlayerPrefs.GetInt("guide");

		PlayerPrefs.DeleteAll();

		PlayerPrefs.SetInt("historybestscore", historyBestScore);

		PlayerPrefs.SetInt("cuprum_cup", cuprum_cup);

		PlayerPrefs.SetInt("silver_cup", silver_cup);

		PlayerPrefs.SetInt("gold_cup", gold_cup);

		PlayerPrefs.SetInt("monster_cup", monster_cup);

		PlayerPrefs.SetInt("guide", guide);



		dbAccess.DeleteContents("character");



		// After the wipe, the team is rebuilt as four "-1" entries and saved both through the
		// shared profile's setter and directly under player_team.
		string[] playerTeam = new string[PLAYER_TEAM_MAX_SIZE]{ "-1", "-1", "-1", "-1" };



		StrategyGameData.Instance.profile.CurrentPlayerTeam = playerTeam;

		PlayerPrefsX.SetStringArray(PLAYER_TEAM_KEY, playerTeam);

	}

}
