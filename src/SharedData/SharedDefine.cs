/*
 * Declares only enumerations, with no logic. Most number their members in order from zero, so
 * adding or removing a member shifts every later value. TutorialType and INVEN_ITEM_TYPE instead
 * give each member its own bit, so their values can be OR-ed into masks.
 */
using UnityEngine;

namespace SharedData
{
	/// <summary>
	/// Values are implicit and consecutive: for example, QUEST_TYPE_NOQUEST is 0,
	/// QUEST_TYPE_LEVELUP is 1 and QUEST_TYPE_RETRY is 5.
	/// </summary>
	public enum QUEST_TYPE
	{
		QUEST_TYPE_NOQUEST = 0,
		QUEST_TYPE_LEVELUP,	
		QUEST_TYPE_COURSE_CLEAR,
		QUEST_TYPE_HOLE_CLEAR,
		QUEST_TYPE_GOLD_GRADE,
		QUEST_TYPE_RETRY,
		QUEST_TYPE_ITEM_COUNT,
		QUEST_TYPE_POWERBALL_USE,
		QUEST_TYPE_GRAVITYBALL_USE,
		QUEST_TYPE_ICEBALL_USE,
		QUEST_TYPE_GLUEBALL_USE,
		QUEST_TYPE_EMPBALL_USE,
		QUEST_TYPE_UMBRELLAITEM_USE,
		QUEST_TYPE_BRUSHITEM_USE,
		QUEST_TYPE_LIGHTNINGRODITEM_USE,
		QUEST_TYPE_SKILL_COUNT,
		QUEST_TYPE_MULLIGANITEM_USE,
		QUEST_TYPE_BLOWINGITEM_USE,
		QUEST_TYPE_CLOCKITEM_USE,
		QUEST_TYPE_TRACKINGITEM_USE,
		QUEST_TYPE_WATERHAZARD,
		QUEST_TYPE_OUTOFBOUND,
		QUEST_TYPE_THUNDERBOLT,		
		QUEST_TYPE_ITEM_GET,
		QUEST_TYPE_MAGNETISM,
		QUEST_TYPE_TRIGGER,
		QUEST_TYPE_BUNKER,
		QUEST_TYPE_WEATHERITEM_USE,
	}

	public enum LobbyState
	{
		eLogo_State = 0,
		eLogin_State,
		eLogin_CharacterCreateState,		
		eLobbyScene_Notice_State,
		eLobbyScene_CharInfo_State,	
		eLobbyScene_Course_State,
		eLobbyScene_Stage_Select_State,
		eLobbyScene_Shop_State,
		eLobbyScene_Inventory_State,
		eLobbyScene_Lobby_State,
		eLobbyScene_DownHole_State,
	}


	public enum LoginSubState
	{
		eLogin_LoginState = 0,
		eLogin_AccountState,
		eLogin_AutoLoginState,		
	}



	public enum InGameState
	{
		PlayState,
		DirectionState,
		PauseState,
	}

	public enum QuickMenuState
	{
		eHoleUIState = 0,
		eCourseUILockState,
		eCourseUIState,
		eCashShopUIState,
		eItemShopUIState
	}
	

	/// <summary>
	/// Each tutorial takes one bit, so a set of tutorials fits in one int: eTutorial_WEATHER |
	/// eTutorial_TRIGGER is 1 | 32 = 33.
	/// </summary>
	[System.Serializable]
	public enum TutorialType
	{
		eTutorial_NONE			= 0,
		eTutorial_WEATHER		= 1 << 0,
		eTutorial_BLOWING		= 1 << 1,
		eTutorial_VIEW_CONTROL	= 1 << 2,
		eTutorial_GAME_CONTROL1	= 1 << 3,
		eTutorial_GAME_CONTROL2 = 1 << 4,
		eTutorial_TRIGGER		= 1 << 5,
		eTutorial_Recording		= 1 << 6,
		/// <summary>
		/// 0x7fffffff sets all 31 non-sign bits, so it contains every flag above.
		/// </summary>
		eTutorial_ALL			= 0x7fffffff,
	}

	public enum INVEN_ITEM_TYPE
	{
		/// <summary>
		/// NoneItem is -1, so as an int all its bits are set; this keeps it distinct from IronBall.
		/// </summary>
		NoneItem = -1,

		/// <summary>
		/// IronBall is 0 and carries no bit, so a mask test (x &amp; IronBall) is always zero.
		/// </summary>
		IronBall = 0,
		EMPBall				= 1 << 0,
		PowerBall			= 1 << 1,
		IceBall				= 1 << 2,
		GlueBall			= 1 << 3,
		GravityBall			= 1 << 4,
		LightningRodItem	= 1 << 5,
		BrushItem			= 1 << 6,
		UmbrellaItem		= 1 << 7,
		ClockItem			= 1 << 8,
		BlowingItem			= 1 << 9,
		MulliganItem		= 1 << 10,
		TrackingItem		= 1 << 11,

		golftrix_10coins	= 1 << 12,
		PointItem			= 1 << 13,
		
		TeeItem				= 1 << 14,
		SkillRechargeItem	= 1 << 15,

		TeeItem02			= 1 << 16,
		TeeItem03			= 1 << 17,
		TeeItem04			= 1 << 18,
		PointItem02			= 1 << 19,
		PointItem03			= 1 << 20,
		PointItem04			= 1 << 21,

		golftrix_55coins	= 1 << 22,
		golftrix_120coins	= 1 << 23,
		golftrix_390coins	= 1 << 24,
		golftrix_750coins	= 1 << 25,
		golftrix_1800coins	= 1 << 26,
		/// <summary>
		/// Bit 27 is the highest used, and InvenItemMax (bits 0 to 30) covers every item bit.
		/// </summary>
		WeatherItem			= 1 << 27,
		InvenItemMax = 0x7FFFFFFF
	}


	public enum ITEM_PROPERTY
	{
		ITEM_PROPERTY_DURABLILITY,
		ITEM_PROPERTY_ONESHOT,
	}


	/// <summary>
	/// Order gives wind strength: RightWind through RightWindx3 are 6 to 8, and LeftWind through
	/// LeftWindx3 are 9 to 11.
	/// </summary>
	public enum eWeatherType
	{
		eWeatherNone,
		eWeatherNotApply,		
		eWeatherNormal,
		eWeatherRain,
		eWeatherSnow,
		eWeatherThunder,
		eWeatherRightWind,
		eWeatherRightWindx2,
		eWeatherRightWindx3,
		eWeatherLeftWind,
		eWeatherLeftWindx2,
		eWeatherLeftWindx3

	}



	/// <summary>
	/// Twelve slots numbered 0 to 11; SELECT_SLOT takes the next value, 12.
	/// </summary>
	public enum INVEN_SLOT
	{
		eITEM_SLOT_0	= 0,
		eITEM_SLOT_1,
		eITEM_SLOT_2,
		eITEM_SLOT_3,
		eITEM_SLOT_4,
		eITEM_SLOT_5,
		eITEM_SLOT_6,
		eITEM_SLOT_7,
		eITEM_SLOT_8,
		eITEM_SLOT_9,
		eITEM_SLOT_10,
		eITEM_SLOT_11,
		SELECT_SLOT,
	}

	public enum MessageBoxState
	{
		eNormalState,
		eCourseState,
		eShopState,
		eRewardState,

		ePVPState,
	}
	

	public enum SubMessageBoxState
	{
		eNoneState,
		eGameExitState,
		eShopBuyState,
		eCashShopInduceState,
		eQuestSuccState,
		eCourseBuyState,		
		eNetWorkState,
		eCharSaveState,
		eGoogleLogOutState,
		eAdsRewardState,
		eNewPatchState,

		eDownFailedState,
	}

	public enum STARTQUEST_TYPE
	{
		MAIN_QUEST = 0,
		TURTORIAL_QUEST,
		RANDOM_QUEST,
	}

	public enum eINPUT_UIEVENT
	{
		eENABLE_EVENT = 0,
		eDONT_ENABLE_EVENT,		
	}


	public enum MAP_MODE {
		MAP_NORMAL_MODE=0,
		MAP_NOITEM_MODE =1,
	};



	public enum MapProperty
	{
		Map_PropertyICE = 0,
		Map_PropertyEMP = 1,
	}
	
	/// <summary>
	/// Explicit values 0 to 3 let grades compare numerically, with Gold the highest.
	/// </summary>
	public enum MapGrade
	{
		None = 0,
		Bronze = 1,
		Silver = 2,
		Gold = 3,
	}

}
