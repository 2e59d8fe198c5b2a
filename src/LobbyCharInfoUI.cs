/*
 * Drives the lobby's character info panel, where the player picks a gender, a body part and a
 * color for a preview character, beside a history tab. Awake wires the toggle and button handlers,
 * fills the localized labels, builds the history slots and hooks the color grid's drag callbacks.
 * InitCharInfo then opens the panel from the gender stored in Config. Choosing a part rebuilds the
 * grid of color slots. Clicking a slot stores its index for the current gender and part in
 * DummyPartsColorList and raises an event, and ChangeChar later writes that gender's entries back
 * to Config, where gender is stored one higher than the 0 or 1 used here.
 */
using UnityEngine;
using System;
using System.Collections.Generic;




public class LobbyCharInfoUI : MonoBehaviour
{
	public LobbyCharInfoGroup CharInfoGroups = null;

	/// <summary>
	/// Parts are matched by enum value and by name: OnSelectPart and DefaultPartColor parse names
	/// into this enum, and ChangeChar uses each name as a Config key, so renaming a member changes
	/// those keys.
	/// </summary>
	public enum PartsName
	{
		Cap = 0,
		Skin = 1,
		UpBody = 2,
		DownBody = 3,
		Foot = 4,
	}

	//각 파츠별 색상정보 및 성별
	[Serializable]
	public class DummyCharPartsColorData
	{
		/// <summary>
		/// gender is 0 or 1, as in SelectGender, and color is an index into the skin or parts color
		/// list, taken from a slot's BtnIndex.
		/// </summary>
		public PartsName parts;
		public int color;
		public int gender;
	}
	
	[Serializable]
	public class LobbyCharInfoGroup
	{
		public LobbyDecalTab LobbyTabDecal = null;
		public LobbyHistoryTab LobbyTabHistory = null;

		/// <summary>
		/// The history and decal panels are the two tabs: showing one hides the other.
		/// </summary>
		public void DecalTabShow(bool show = false)
		{
			LobbyTabHistory.OwnObject.SetActive(!show);
			LobbyTabDecal.OwnObject.SetActive(show);
		}
	}

	[Serializable]
	public class LobbyDecalTab : SharedData.DragViewData
	{
		public GameObject OwnObject = null;
		public UILabel CaplName = null;
		public UILabel SkinName = null;
		public UILabel UpName = null;
		public UILabel DownName = null;
		public UILabel ShoesName = null;
		public List<UIToggle> PartsList;
		public UIGrid ColorGrid = null;
		public List<QuickButtonInfo> ColorList;

		public UIImageButton CreateButton = null;
		public UILabel CreateName = null;


		public UIToggle ManTab;
		public UIToggle WomanTab;

		public UILabel ManTabName;
		public UILabel WoManTabName;


		/// <summary>
		/// Lookups Find the first entry whose gender and part both match, so with duplicates only
		/// the first is updated, and a pair with no entry is skipped without error.
		/// </summary>
		public List<DummyCharPartsColorData> DummyPartsColorList;
	}




	[Serializable]
	public class LobbyHistoryTab : SharedData.DragViewData
	{
		public GameObject OwnObject = null;
		public UIGrid HistoryList = null;
		public List<StringInfo> HistoryDataList;
	}



	//--------------------LobbyScene에서 따로 가져온 UI---------------------------

	protected List<RankInfo> HistoryDataList = new List<RankInfo>();

	/// <summary>
	/// Slot prefab for the color grid; Awake loads it from Resources when it is unset, and
	/// PartsDecalList instantiates it once per color.
	/// </summary>
	protected GameObject ColorSlotInfo = null;

	protected int SelectTab = 0;
	/// <summary>
	/// Starts as Cap, the enum's zero value, until a part toggle fires OnSelectPart.
	/// </summary>
	protected PartsName SelectParts;
	protected int SelectGender = 0;
	protected int SelectColor = 0;

	public UILabel PartsColorName = null;

	public UILabel TitleRecord = null;

	public UILabel WinScore = null;
	public UILabel LoseScore = null;
	public UILabel TieScore = null;

	public delegate void OnNormalVoidEvent();
	public event OnNormalVoidEvent OnSubMessageBoxOpen;

	public delegate void OnNormalStringEvent(string name);
	public event OnNormalStringEvent OnCenterViewTitleEventHandler;

	public delegate void OnNormalIntEvent(int temp);
	public event OnNormalIntEvent OnGenderEventHandler;

	public event OnNormalIntEvent OnColorEventHandler;

	public delegate void OnNormalTwoEvent(int select, string partsname);
	/// <summary>
	/// Receives the chosen color index and the part's enum name, such as 2 and "Cap".
	/// </summary>
	public event OnNormalTwoEvent OnPartsColorChangeEventHandler;


	/// <summary>
	/// Raised by ChangeChar with the 1-based gender after the choices are written to Config.
	/// </summary>
	public event OnNormalIntEvent OnCharFromDummyCharEventHandler;

	private void Awake()
	{
		// Everything below reads CharInfoGroups, so that group and its tabs must be assigned in
		// the inspector before Awake runs.
		if (ColorSlotInfo == null)
			ColorSlotInfo = Resources.Load("Prefab/UI/UIComponent/ColorSlotInfo") as GameObject;

		//초기화 하기 위하여
		UIHelper.RegisterUIToggleHandler(CharInfoGroups.LobbyTabDecal.ManTab, gameObject, OnSelectGender);
		UIHelper.RegisterUIToggleHandler(CharInfoGroups.LobbyTabDecal.WomanTab, gameObject, OnSelectGender);
		string TabChar1 = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Skin");
		UIHelper.SetLabelText(CharInfoGroups.LobbyTabDecal.SkinName, TabChar1);
		string TabChar2 = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Cap");
		UIHelper.SetLabelText(CharInfoGroups.LobbyTabDecal.CaplName, TabChar2);
		string TabChar3 = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Up");
		UIHelper.SetLabelText(CharInfoGroups.LobbyTabDecal.UpName, TabChar3);
		string TabChar4 = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Down");
		UIHelper.SetLabelText(CharInfoGroups.LobbyTabDecal.DownName, TabChar4);
		string TabChar5 = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Shoes");
		UIHelper.SetLabelText(CharInfoGroups.LobbyTabDecal.ShoesName, TabChar5);


		string TabChar6 = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("CharChange");
		UIHelper.SetLabelText(CharInfoGroups.LobbyTabDecal.CreateName, TabChar6);

		string TabChar7 = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Man");
		UIHelper.SetLabelText(CharInfoGroups.LobbyTabDecal.ManTabName, TabChar7);

		string TabChar8 = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Woman");
		UIHelper.SetLabelText(CharInfoGroups.LobbyTabDecal.WoManTabName, TabChar8);



		string TabChar11 = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Decal");
		UIHelper.SetLabelText(PartsColorName, TabChar11);

		string TabChar12 = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("History");
		UIHelper.SetLabelText(TitleRecord, TabChar12);

		string TabChar13 = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("RecordTitle");
		UIHelper.SetLabelText(WinScore, "W 0");

		string TabChar14 = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("RecordTitle");
		UIHelper.SetLabelText(LoseScore, "L 0");

		string TabChar15 = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("RecordTitle");
		UIHelper.SetLabelText(TieScore, "T 0");

		foreach(UIToggle toggle in CharInfoGroups.LobbyTabDecal.PartsList)
		{
			UIHelper.RegisterUIToggleHandler(toggle, gameObject, OnSelectPart);
		}

		UIHelper.RegisterUIButtonHandler(CharInfoGroups.LobbyTabDecal.CreateButton, gameObject, OnCharDecalChange, UIButtonMessage.Trigger.OnRelease);
		
		//최초 초기화
		InitHistoryList(CharInfoGroups.LobbyTabHistory.HistoryList.transform, 5);

		// Hooks ColorDragStart and ColorDragFinish to the decal scroll view and saves its
		// collider's size and center.
		InitColliderData(CharInfoGroups.LobbyTabDecal, ColorDragStart, ColorDragFinish);
	}

	public void InitColliderData(SharedData.DragViewData data, UIScrollView.OnDragStart startevent = null, UIScrollView.OnDragFinished endevent = null)
	{
		// A BoxCollider is added to the drag view when none exists, yet the size and center saved
		// next are read from data.Collider.
		BoxCollider col = data.DragView.GetComponent<BoxCollider>();
		
		if (col == null)
			col = data.DragView.gameObject.AddComponent<BoxCollider>();

		data.ColliderOrgSize = data.Collider.size;
		data.ColliderOrgCenter = data.Collider.center;

		// Without a start callback neither event is subscribed, even when an end callback is
		// given.
		if (startevent == null)
			return;

		data.ScrollView.onDragStart += startevent;
		data.ScrollView.onDragFinished += endevent;

	}

	public void InitCharInfo()
	{
		gameObject.SetActive(true);

		// Config holds gender 1-based; for example a stored 2 becomes SelectGender 1 and turns on
		// the woman toggle.
		SelectGender = Singleton<GameManager>.Instance.Config.GetValueInt("Gender");
		SelectGender--;

		//초기화 시키기 위해서..
		if(SelectGender==0)
		{
			CharInfoGroups.LobbyTabDecal.ManTab.value = true;
		}
		else
		{
			CharInfoGroups.LobbyTabDecal.WomanTab.value = true;
		}


		// Listeners get the 0-based gender, the same value OnSelectGender sends.
		if(OnGenderEventHandler!=null)
			OnGenderEventHandler(SelectGender);

		CharInfoGroups.DecalTabShow(true);

		if (OnCenterViewTitleEventHandler != null)
		{
			OnCenterViewTitleEventHandler(Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("CharInfo"));
		}
		
	}

	public void OnSelectTab(GameObject obj)
	{
		// Any toggle whose name contains "Decal" rebuilds the color list and shows the decal tab;
		// every other name shows the history tab.
		if(obj.name.Contains("Decal"))
		{
			InitDecalData();
		}
		else
		{
			SelectTab = 1;
			CharInfoGroups.DecalTabShow(false);
		}
	}
	
	public void InitDecalData()
	{
		SelectTab = 0;
		PartsDecalList();
		CharInfoGroups.DecalTabShow(true);
	}

	void ColorDragStart()
	{
		// Scales the screen so its height is 720 units; on a 1920 by 1080 screen nowscale is
		// 0.667, giving a 1280 by 720 collider.
		float nowscale = (720 / (float)Screen.height);

		CharInfoGroups.LobbyTabDecal.Collider.size = new Vector3(Screen.width * nowscale,
		                                                        	Screen.height * nowscale,
		                                                        	1f);

		CharInfoGroups.LobbyTabDecal.Collider.center = Vector3.zero;



		// Slot colliders stay off until ColorDragFinish turns them back on.
		foreach (QuickButtonInfo info in CharInfoGroups.LobbyTabDecal.ColorList)
		{
			info.Btn.GetComponent<BoxCollider>().enabled = false;
		}
	}

	void ColorDragFinish()
	{
		SharedData.DragViewData dragdata = CharInfoGroups.LobbyTabDecal;

		// Turns the drag view collider off while the slot colliders are re-enabled, then on again
		// before the saved size and center are restored.
		BoxCollider col = dragdata.DragView.GetComponent<BoxCollider>();
		col.enabled = false;

		foreach (QuickButtonInfo info in CharInfoGroups.LobbyTabDecal.ColorList)
		{
			info.Btn.GetComponent<BoxCollider>().enabled = true;
		}

		col.enabled = true;
		
		// The sizes saved by InitColliderData are restored here, so InitColliderData must run
		// before the first drag.
		dragdata.Collider.size = dragdata.ColliderOrgSize;
		dragdata.Collider.center = dragdata.ColliderOrgCenter;
	}
	
	public void PartsDecalList()
	{
		// Returns without rebuilding when a non-skin part is selected and the grid has more than 7
		// slots, or when Skin is selected and it has fewer than 6.
		if (SelectParts != PartsName.Skin)
		{
			if (CharInfoGroups.LobbyTabDecal.ColorList.Count > 7)
				return;
		}
		else
		{
			if (CharInfoGroups.LobbyTabDecal.ColorList.Count < 6)
				return;
		}
		// Destroy only takes effect at the end of the frame, so the old slots are also detached
		// from the grid below to keep Reposition from laying them out with the new ones.
		foreach (QuickButtonInfo obj in CharInfoGroups.LobbyTabDecal.ColorList)
			Destroy(obj.gameObject);

		//이게 줄어든다.
		if(CharInfoGroups.LobbyTabDecal.ColorList.Count != 0 )
			CharInfoGroups.LobbyTabDecal.ColorList.Clear();

		//List의 경우 Scroll을 반응하게 하는 공간 (UIPanel)의 콜라이더를 체크한다.부모의 콜라이더를 체크해야한다.

		BoxCollider col = CharInfoGroups.LobbyTabDecal.DragView.GetComponent<BoxCollider>();

		if(col == null)
			col = CharInfoGroups.LobbyTabDecal.DragView.gameObject.AddComponent<BoxCollider>();

		// The drag view collider stays disabled while slots are created and is enabled again after
		// Reposition.
		col.enabled = false;

		List<Color> useColorList = null;

		// Skin draws from SkinColorList and every other part from PartsColorList, so a slot's
		// index means a different color depending on the part.
		if(SelectParts == PartsName.Skin)
			useColorList = Singleton<GameManager>.Instance.SkinColorList;
		else
			useColorList = Singleton<GameManager>.Instance.PartsColorList;

		CharInfoGroups.LobbyTabDecal.ColorGrid.transform.DetachChildren();

		int i = 0;
		foreach (Color color in useColorList)
		{
			GameObject slot = Instantiate(ColorSlotInfo, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			QuickButtonInfo info = slot.GetComponent<QuickButtonInfo>();

			slot.transform.parent = CharInfoGroups.LobbyTabDecal.ColorGrid.transform;
			slot.transform.localScale = new Vector3(1f, 1f, 1f);

			// The slot's position in the color list becomes the color index that
			// OnColorSelectEvent stores.
			info.BtnIndex = i;

			info.Btn.target.color = color;

			info.Btn.enabled = false;
			UIHelper.RegisterUIButtonHandler(info.Btn, gameObject, OnColorSelectEvent, UIButtonMessage.Trigger.OnClick);


			CharInfoGroups.LobbyTabDecal.ColorList.Add(info);
			i++;
		}

		CharInfoGroups.LobbyTabDecal.ColorGrid.Reposition();
		col.enabled = true;
	}
	

	public void OnColorSelectEvent(GameObject obj)
	{
		// Finds the slot owning the clicked button; a click from a button not in ColorList does
		// nothing.
		QuickButtonInfo slot = CharInfoGroups.LobbyTabDecal.ColorList.Find (data => data.Btn.gameObject == obj);

		if(slot != null)
		{
			SelectColor = slot.BtnIndex;
			
			// Updates the dummy entry for the current gender and part, if one exists, before
			// raising the change event.
			DummyCharPartsColorData data = CharInfoGroups.LobbyTabDecal.DummyPartsColorList.Find(
				delegate(DummyCharPartsColorData entry)
				{
					return ((entry.gender == SelectGender)&&(entry.parts == SelectParts));
				}
			);
			
			if(data != null)
			{
				data.color = SelectColor;
			}
			
			if(OnPartsColorChangeEventHandler!=null)
				OnPartsColorChangeEventHandler(SelectColor, SelectParts.ToString());
		}
		
	}

	public void OnCharDecalChange(GameObject obj)
	{
		if (OnSubMessageBoxOpen != null)
			OnSubMessageBoxOpen();
	}

	public void ChangeChar()
	{
		// Writes every entry of the selected gender to Config under its part name; Gender is
		// written again for each matching entry, always with the same 1-based value.
		foreach (DummyCharPartsColorData data in CharInfoGroups.LobbyTabDecal.DummyPartsColorList)
		{
			if(data.gender == SelectGender)
			{
				Singleton<GameManager>.Instance.Config.SetValue("Gender",SelectGender+1,false);
				Singleton<GameManager>.Instance.Config.SetValue(data.parts.ToString(),data.color,false);
				
			}
		}
		
		if(OnCharFromDummyCharEventHandler!=null)
			OnCharFromDummyCharEventHandler(SelectGender+1);
	}

	public void OnSelectPart(GameObject obj)
	{
		string objname = obj.name;

		// The toggle's name must contain a dot followed by a PartsName member, for example
		// "Parts.Skin" gives Skin; a name without a dot throws on the index, and an unknown member
		// throws in Enum.Parse.
		string[] nameparts = objname.Split('.');


		SelectParts = (PartsName)System.Enum.Parse(typeof(PartsName),nameparts[1]);
		
		PartsDecalList();

	}

	public void OnSelectGender(GameObject obj)
	{

		// Only the exact name "ManCombo" selects 0; any other toggle name selects the woman tab
		// and 1.
		if(obj.name.Equals("ManCombo"))
		{
			CharInfoGroups.LobbyTabDecal.ManTabName.color = Color.white;
			CharInfoGroups.LobbyTabDecal.WoManTabName.color = Color.gray;

			SelectGender = 0;

			if(OnGenderEventHandler!=null)
				OnGenderEventHandler(0);
		}
		else
		{
			CharInfoGroups.LobbyTabDecal.WoManTabName.color = Color.white;
			CharInfoGroups.LobbyTabDecal.ManTabName.color = Color.gray;
			
			SelectGender = 1;
			
			if(OnGenderEventHandler!=null)
				OnGenderEventHandler(1);
		}
	}

	public void DefaultPartColor(string parts, int colornumber, int gender)
	{
		// Enum.Parse throws for a name that is not a PartsName member, so parts must match the
		// enum's spelling.
		PartsName partsname = (PartsName)System.Enum.Parse(typeof(PartsName),parts);
		
		DummyCharPartsColorData data = CharInfoGroups.LobbyTabDecal.DummyPartsColorList.Find(
			delegate(DummyCharPartsColorData entry)
			{
				return ((entry.gender == gender)&&(entry.parts == partsname));
			}
		);

		if(data!=null)
			data.color = colornumber;
	}

	private void InitHistoryList(Transform parent, int historycount = 5)
	{
		GameObject historyRankInfo = Resources.Load("Prefab/UI/UIComponent/HistorySlotInfo") as GameObject;
		
		int alpha = 0;

		// Builds historycount slots; those at even positions get a light gray background, so with
		// the default 5 the slots 0, 2 and 4 are tinted.
		for (int i = 0; i < historycount; ++i)
		{
			GameObject slot = Instantiate(historyRankInfo, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			slot.transform.parent = parent;
			slot.transform.localScale = new Vector3(1f, 1f, 1f);
			
			RankInfo info = slot.GetComponent<RankInfo>();
			
			info.Country.gameObject.SetActive(false);
			
			if ((alpha % 2) == 0)
			{
				if (info != null)
					info.BackSlot.color = new Color(225f / 255f, 225f / 255f, 225f / 255f);
			}
			
			++alpha;
			
			HistoryDataList.Add(info);
		}
	}

}
