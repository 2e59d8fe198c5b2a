/*
 * Declares the enums and small data classes shared across the game: states, modes, cost types,
 * inventory groups, course progress and player data. The classes only hold values.
 * ResourceAsyncData is the exception, carrying a timed progress that the caller advances with
 * AsyncDataUpdate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SharedData
{
	public enum GameState
	{
		INGAME_STATE,
		LobbyState,
	}

	public enum GameMode
	{
		NormalMode = 0,
		Stage,
		ChampionShipMode,
	}

	public enum GoodsState
	{
		eNoneGoodsState = 0,
		eGoodsState,
	}

	public enum GAME_COSTTYPE
	{
		GAME_POINT = 0,
		GAME_GOLD,
		GAME_INAPP,
	}

	public enum INVEN_GROUP
	{
		BALLITEMGROUP,
		ACTIVEITEMGROUP,
		SKILLITEMGROUP,
		GOODSITEMGROUP,
		ITEMGROUP,
	}

	/// <summary>
	/// Stored in Config by name.
	/// </summary>
	public enum CourseState
	{
		Close,
		Open,
		Lock,
		Ing,
		Perfect,
	}

	/// <summary>
	/// The names of the player model's part objects.
	/// </summary>
	public enum GamePlayerParts
	{
		Player_Cap,
		Player_UpBody,
		Player_DownBody,
		Player_Skin,
		Player_Foot,
	}

	public enum GamePenaltyType
	{
		eRain,
		ePower,
		eThunder,
		eSand,
		eGreen,
		eSnow,
	}

	public enum CloudState
	{
		CloudOpenState,
		CloudSuccState,
	}

	public class InvenData
	{
		public INVEN_SLOT SlotNumber;
		public INVEN_ITEM_TYPE itemindex;
		public int itemcount;

		public InvenData(INVEN_SLOT slot, INVEN_ITEM_TYPE index, int count)
		{
			SlotNumber = slot;
			itemindex = index;
			itemcount = count;
		}
	}

	public class ItemCostData
	{
		public GAME_COSTTYPE costtype;
		/// <summary>
		/// The cost is unsigned; the shop code casts it to int when passing it on as a price.
		/// </summary>
		public uint cost;
	}

	public class RewardItemData
	{
		public INVEN_ITEM_TYPE Rewarditem;
		public int Count;
	}

	public class QuickMenuData
	{
		public QuickMenuState MenuState;
		public int SelectItem;

		public QuickMenuData(QuickMenuState state, int selectItem)
		{
			MenuState = state;
			SelectItem = selectItem;
		}
	}

	/// <summary>
	/// A load that takes AsyncValue seconds of game time: AsyncTime runs from 0 to 1, then isDone.
	/// </summary>
	public class ResourceAsyncData
	{
		/// <summary>
		/// isDone starts true, so AsyncDataUpdate does nothing until a caller sets it to false.
		/// </summary>
		public bool isDone = true;
		public float AsyncValue;
		public float AsyncTime;

		public void AsyncDataUpdate()
		{
			if (isDone)
			{
				return;
			}
			// Example: AsyncValue 2 with frames of 0.5 seconds adds 0.25 per call and reaches 1
			// after four calls. An AsyncValue of 0 or less finishes on the first call. Mathf.Min
			// keeps AsyncTime at most 1.
			AsyncTime = AsyncValue > 0 ? Mathf.Min(1f, AsyncTime + Time.deltaTime / AsyncValue) : 1f;
			isDone = AsyncTime >= 1f;
		}
	}

	public class LeaderboardList
	{
		public class LeaderboardData
		{
			public int Rank;
			public string UserName;
			public int Score;
			public int Country;
		}

		public int Collection;
		public List<LeaderboardData> List = new List<LeaderboardData>();
	}

	/// <summary>
	/// A drag list of the lobby: the dragged view, its collider with the size it had at start,
	/// its scroll view and the centring on a child.
	/// </summary>
	[Serializable]
	public class DragViewData
	{
		public Transform DragView;
		public BoxCollider Collider;
		public Vector3 ColliderOrgSize;
		public Vector3 ColliderOrgCenter;
		public UIScrollView ScrollView;
		public UICenterOnChild Center;
	}

	public class PlayerData
	{
		public class PlayerParts
		{
			public Color CapsColor;
			public Color UpBodyColor;
			public Color DownBodyColor;
			public Color SkinColor;
			public Color FootColor;

			public PlayerParts(Color cap, Color up, Color down, Color skin, Color foot)
			{
				CapsColor = cap;
				UpBodyColor = up;
				DownBodyColor = down;
				SkinColor = skin;
				FootColor = foot;
			}
		}

		public class CourseData
		{
			public class StageData
			{
				public int StageID;
				public int MapID;
				public CourseState State;
				public long CurPoint;
				public MapGrade Grade;

				public StageData(CourseState state, int stageId, int mapId)
				{
					State = state;
					StageID = stageId;
					MapID = mapId;
				}
			}

			public int CourseID;
			public CourseState CourseState;
			public long CurPoint;
			public List<StageData> StageList = new List<StageData>();
		}

		public string UserID;
		public string Name;
		public int PlayerID;
		public int Gender;
		public int Country;
		public int Level;
		public long Exp;
		public int MaxTeeCount;
		public long Hearts;
		public long Gold;
		public long Cristal;
		public long Grade;
		public PlayerParts Parts;
		public List<string> UserRankTitleList = new List<string>();
		/// <summary>
		/// Courses are grouped under a string key, each course holding its own list of stages.
		/// </summary>
		public Dictionary<string, List<CourseData>> UserCourseList = new Dictionary<string, List<CourseData>>();

		/// <summary>
		/// Runs the shorter constructor first, then sets UserID, Cristal and Hearts. The shorter
		/// constructor alone leaves these at null and 0.
		/// </summary>
		public PlayerData(string userid, string name, int charid, int gender, PlayerParts parts, long grade, long gold, long cristal, long hearts, int country)
			: this(name, charid, gender, parts, grade, gold, country)
		{
			UserID = userid;
			Cristal = cristal;
			Hearts = hearts;
		}

		public PlayerData(string name, int charid, int gender, PlayerParts parts, long grade, long gold, int country)
		{
			Name = name;
			PlayerID = charid;
			Gender = gender;
			Parts = parts;
			Grade = grade;
			Gold = gold;
			Country = country;
		}
	}
}
