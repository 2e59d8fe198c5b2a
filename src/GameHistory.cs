/*
 * Records per-step snapshots of game objects and restores them. AttachHistoryData groups
 * HistoryData entries into a HistoryDesc per step number, keeping one entry per HistoryDataType in
 * a step and trimming the oldest step once more than ResetHistoryCount exist. SetHistoryData makes
 * empty shadow GameObjects that hold a saved pose, parented like the original, and
 * ReturnSaveHistoryData copies that pose back onto a target. The removal methods destroy those
 * shadows before dropping steps, so steps should leave HistoryList through them.
 */
using System; using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameHistory 
{
	[Serializable]
	public class HistoryData
	{
		//히스토리의 종류
		public HistoryDataType type;
		//조정되어지는 대상 오브젝트
		public GameObject attachObject;

		// 그림자 오브젝트
		public GameObject originshadow;
		public GameObject parentshadow;
		
		public float dirangle;
		
		public List<HistoryData> DataList = new List<HistoryData>();
		
		public HistoryData(){}
		/// <summary>
		/// Creates originshadow named after the type and, when a parent is given, a parentshadow
		/// copying the parent's world position and rotation, hung under attachObject. With no
		/// parent, originshadow hangs directly under attachObject, or stays at the scene root when
		/// attach is null.
		/// </summary>
		public void SetHistoryData(HistoryDataType historydatatype,
		                           GameObject attach,
		                           Transform parent,
		                           Transform origin, 
		                           float angle = 0.0f)
		{
			type = historydatatype;
			attachObject = attach;
			
			originshadow = new GameObject(historydatatype.ToString());

			if(parent != null)
			{
				//복제본 담을 그릇 생성
				parentshadow = new GameObject("Parent"+historydatatype.ToString());
				//부모 그대로 복사
				parentshadow.transform.position =  parent.position;
				parentshadow.transform.rotation =  parent.rotation;
				
				if(attachObject != null)
				{
					//복제본 부모설정
					parentshadow.transform.parent = attachObject.transform;
				}
				//오리지날 부모설정
				originshadow.transform.parent = parentshadow.transform;
			}

			//복제본 담아놓을 그릇위치 지정 -자기자신위치
			originshadow.transform.position = origin.position;
			originshadow.transform.rotation = origin.rotation;
			
			
			if(parent == null && attachObject != null)
			{
				originshadow.transform.parent =  attachObject.transform;
			}
			
			// A zero angle leaves any earlier dirangle in place.
			if(angle != 0.0f)
				dirangle = angle;
		}
		
		public float DirAngle()
		{
			return dirangle;
		}
		
		/// <summary>
		/// When a parentshadow exists, target must have a parent of its own: that parent is
		/// reattached to attachObject, or moved to the root when attachObject is null, and posed
		/// from parentshadow. Otherwise target itself is reattached or detached.
		/// </summary>
		public void ReturnSaveHistoryData(Transform target)
		{
			if(attachObject != null && parentshadow != null)
			{
				target.parent.parent = attachObject.transform;
				
			}
			else if(attachObject != null)
			{
				target.parent = attachObject.transform;
			}
			
			if(attachObject == null && parentshadow!=null)
			{
				target.parent.parent = null;
			}
			
			if(attachObject == null && parentshadow == null)
			{
				target.parent = null;
			}
			
			if(parentshadow!=null)
			{
				// The parent is posed before the target, so the target's world pose set next is
				// not shifted afterwards by moving its parent.
				target.parent.transform.position = parentshadow.transform.position;
				target.parent.transform.rotation = parentshadow.transform.rotation;
			}	
			target.transform.position = originshadow.transform.position;
			target.transform.rotation = originshadow.transform.rotation;
			


		}
	}
	
	[Serializable]
	public class GameBallHistoryData : HistoryData
	{
		//공이 물리효과를 가질 수 있는지 아닌지를 정하기 위함.
		//예를 들자면 기어고장으로 부터 공을 떨어뜨리는 도박을 한다고 했을때
		//물리효과가 없는 상태에서 공을 꺼내고 기어가 다시 돌아갔을때 Bound상태라면 물리효과 받아서 아래로 떨어져야만 한다.
		public bool usegravity;
		public GameBall.eMAP_CELL_TYPE ballstaymaptype;
		//공을 쏘기전 공이 Bound위에 머물지 않으면 false;
		//의도한 행동은 되고 실패했을떈 penalty를 부여하지 않는다.
		//이런 원인을 없애주기 위한. 
		//공이 Bound아니면 의도한 행동실패 penalty를 부과하자마자 공이 Bound이므로 의도한 행동 성공
		public bool penaltypoint;
		
		public GameBallHistoryData(){}
		public void SetHistoryData(HistoryDataType historydatatype,
		                           GameObject attach,
		                           Transform parent,
		                           Transform origin,
		                           GameBall.eMAP_CELL_TYPE staymaptype,
		                           bool gravity,bool penalty = false)
		{
			// Passes angle 0, so dirangle is left as it was.
			SetHistoryData(historydatatype,attach,parent,origin,0.0f);
			
			usegravity = gravity;
			ballstaymaptype = staymaptype;
			penaltypoint = penalty;
			
		}
		
		/// <summary>
		/// Restores the transform through the base method, then returns the saved cell type and
		/// gravity flag for the caller to apply.
		/// </summary>
		public void ReturnSaveHistoryData(Transform target,
		                                  out GameBall.eMAP_CELL_TYPE type,
		                                  out bool gravity)
		{
			ReturnSaveHistoryData(target);
			
			type = ballstaymaptype;
			gravity = usegravity;
			
		}
	}
	

	[Serializable]
	public class GameMapPropertyHistroyData : HistoryData
	{
		//대상 오브젝트
		public GameObject TargetObject;
		public SharedData.MapProperty Property;
		public GameMapPropertyHistroyData(HistoryDataType historydatatype,
		                                  GameObject target,
		                                  SharedData.MapProperty property)
		{
			// No shadow objects are created here, so the removal methods find null shadows for
			// this entry and destroy nothing.
			type = historydatatype;
			
			TargetObject = target;
			Property = property;
		}
	}
	
	[Serializable]
	public class GameBlockPropertyHistoryData : HistoryData
	{
		//대상 객체
		public GameBrokenObject BlockObject;
		//대상 객체에 남아있는 갯수
		public int RemainCount;
		public GameBlockPropertyHistoryData(HistoryDataType historytype,
		                                    GameBrokenObject block,
		                                    int remaincount)
		{
			type = historytype;
			BlockObject = block;
			RemainCount = remaincount;
		}
	}
	
	[Serializable]
	public class GameItemHistoryData : HistoryData
	{
		//대상 객체
		public GameItemObject ItemObject;
		//대상 객체에 증감된 값.. 현재갯수 에서 -- 나 ++ 를 할 경우 저장되는 값.
		public int ItemValue;
		public GameItemHistoryData(HistoryDataType historytype,GameItemObject item,int itemvalue)
		{
			type = historytype;
			ItemObject = item;
			ItemValue = itemvalue;
		}
	}
	
	[Serializable]
	public class GameElectronicHistoryData : HistoryData
	{
		//대상 객체
		public GameMoveObject moveObject;
		public GameElectronicHistoryData(HistoryDataType historytype,GameMoveObject obj)
		{
			type = historytype;
			moveObject = obj;
		}
	}
	
	
	[Serializable]
	public class GameStoolTriggerHistoryData : HistoryData
	{
		public GameStoolTrigger thisobject;
		public GameObject TargetObject;
		public Bounds BgBounds;
		
		public GameStoolTriggerHistoryData(HistoryDataType historytype,
		                                   GameStoolTrigger trigger,
		                                   GameObject obj,
		                                   Bounds bound)
		{
			thisobject = trigger;
			type = historytype;
			TargetObject = obj;
			BgBounds = bound;
			
		}
	}
	
	//트리거 히스토리.
	[Serializable]
	public class GameTriggerHistoryData : HistoryData
	{
		//트리거히스토리 오브젝트.
		public GameObject TriggerObject;
		//트리거 naemscript
		public GameTrigger TriggerScript;
		//타겟팅되는 모든 오브젝트리스트
		public List<GameTrigger.GameTriggerObject> TriggerList;
		
		public GameTriggerHistoryData(HistoryDataType historytype,
		                              GameObject trigger,
		                              GameTrigger script,
		                              List<GameTrigger.GameTriggerObject> list)
		{
			type = historytype;
			
			TriggerObject = trigger;
			TriggerScript = script;
			if(TriggerList!=null )
			{
				TriggerList.Clear();
			}
			else
			{
				TriggerList = new List<GameTrigger.GameTriggerObject>();
			}
			
			// The list is copied entry by entry, so adding to or removing from the caller's list
			// later does not change this snapshot; a null list throws NullReferenceException.
			foreach(GameTrigger.GameTriggerObject item in list)
			{
				TriggerList.Add (item);
			}
			
		}
		
		public void TriggerListClear()
		{
			if(TriggerList!=null )
			{
				TriggerList.Clear();
			}
		}
	}
	
	public enum HistoryDataType
	{
		GamePlayerType,
		GameBallType,
		GameMapPropertyType,
		GameTriggerType,
		GameItemType,
		GameBrokenType,
		GameElectroicType,
		GameStoolTriggerType,
		
	}

	/// <summary>
	/// Threshold AttachHistoryData uses to trim the oldest step.
	/// </summary>
	public int ResetHistoryCount = 2;
	
	[Serializable]
	public class HistoryDesc
	{
		public int step;
		public List<HistoryData> HistoryDatalist;
		public HistoryDesc(int historystep)
		{
			step = historystep;
			HistoryDatalist = new List<HistoryData>();
		}
	}
	
	public List<HistoryDesc> HistoryList = new List<HistoryDesc>();
	
	public GameHistory ()
	{
	}
	
	public int GetHistoryListCount()
	{
		return HistoryList.Count;
	}
	
	//히스토리리스트에 히스토리들.. 올리기
	public void AttachHistoryData(int step,HistoryData data,bool list = false)
	{
		HistoryData d = null;
		HistoryDesc h = null;
		
		// Trimming happens on every call, even one that only adds to an existing step. With the
		// default 2, steps grow to three; a fourth new step first removes index 0, so at most
		// three are held.
		if(HistoryList.Count>ResetHistoryCount)
		{
			HistoryDataRemove(0);	
		}
		
		// Steps are matched by number, and a new step is appended, so HistoryList stays in
		// insertion order rather than sorted by step.
		h = HistoryList.Find(
			delegate(HistoryDesc find) 
			{
				return find.step == step;	
			});
		
		if(h == null)
		{
			h = new HistoryDesc(step);
			HistoryList.Add(h);
		}
		
		// Only the first entry of a type in a step is stored in HistoryDatalist; with list true,
		// later entries of that type collect in that first entry's DataList, and the first one
		// adds itself so DataList holds them all.
		d = h.HistoryDatalist.Find
			( delegate(HistoryData find) 
			 {
				return find.type == data.type;	
			});
		
		if(d == null)
		{
			h.HistoryDatalist.Add(data);
			if(list)
			{
				data.DataList.Add(data);
			}
		}
		else
		{
			if(list)
			{
				d.DataList.Add(data);
			}
			else
			{
				// A non-list duplicate for an existing type replaces the stored entry.
				h.HistoryDatalist[h.HistoryDatalist.IndexOf(d)] = data;
			}
		}
		
	}
	
	//히스토리 찾기
	public HistoryData FindHistoryData(int step,HistoryDataType type)
	{
		HistoryDesc h = HistoryList.Find(
			delegate(HistoryDesc find) 
			{
				return find.step == step;	
			});
		
		if(h == null)
		{
			return null;
		}
		
		return h.HistoryDatalist.Find(
			delegate(HistoryData find) 
			{
				return find.type == type;	
			});
	}
	
	//마지막역사 
	public void LastHistory(HistoryDataType type,out HistoryData data)
	{
		// The newest step is the last one in HistoryList, since steps are only appended.
		data = null;
		
		if(HistoryList.Count == 0)
		{
			return;
		}
		data = HistoryList[HistoryList.Count-1].HistoryDatalist.Find(
			delegate(HistoryData find) 
			{
				return find.type == type;	
			});
		

	}
	
	
	public void LastHistory(out List<HistoryData> list)
	{
		list = null;
		
		if(HistoryList.Count == 0)
		{
			return;
		}
		
		list = HistoryList[HistoryList.Count-1].HistoryDatalist;
		
	}
	
	/// <summary>
	/// Only a negative index is caught; an index at or past Count throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public void GetHistoryData(int index,out  List<HistoryData> list)
	{
		list = null;
		
		if(HistoryList.Count == 0)
		{
			return;
		}
		
		if(index<0)
		{
			return;
		}
		list = HistoryList[index].HistoryDatalist;
		
	}
	
	//타임리턴에서 턴 업데이트 할 때 사용.
	public bool DetachHistoryData(out List<HistoryData> list)
	{
		// Pops the newest step only while at least two remain, so one step is always left. The
		// returned entries have had their shadows passed to Destroy, so only their non-transform
		// data should be read afterwards.
		list = null;
		
		//히스토리 위로 먹어져서 없을수도 기본이 둘임
		if(HistoryList.Count < 2)
		{
			return false;
		}
		
		if(HistoryList.Count == 0)
		{
			return false;
		}
		
		list = HistoryList[HistoryList.Count-1].HistoryDatalist;
		
		foreach(HistoryData item in list)
		{
			if(item.originshadow!=null)
			{
				GameObject.Destroy(item.originshadow);	
			}
			
			if(item.parentshadow!=null)
			{
				GameObject.Destroy(item.parentshadow);	
			}
		}
		
		HistoryList.RemoveAt(HistoryList.Count-1);	
		
		return true;
	}


	public void HistoryDataRemove(int index)
	{
		// Shadow references are nulled after Destroy so any caller still holding an entry sees
		// them as gone.
		List<HistoryData> list = HistoryList[index].HistoryDatalist;
		
		foreach(HistoryData item in list)
		{
			if(item.originshadow!=null)
			{
				GameObject.Destroy(item.originshadow);	
			}
			
			if(item.parentshadow!=null)
			{
				GameObject.Destroy(item.parentshadow);	
			}
			item.originshadow = null;
			item.parentshadow = null;
		}
		
		HistoryList.RemoveAt(index);	
		
		
	}
	
	
	//다클리어 스테이지 첨에 시작할때만 쓰길 바람...
	public void HistoryListClear()
	{
		foreach(HistoryDesc h in HistoryList)
		{
			foreach(HistoryData item in h.HistoryDatalist)
			{
				if(item.originshadow!=null)
				{
					GameObject.Destroy(item.originshadow);	
				}
				
				if(item.parentshadow!=null)
				{
					GameObject.Destroy(item.parentshadow);	
				}
				
				item.originshadow = null;
				item.parentshadow = null;
			}
		}
		
		HistoryList.Clear();
	}
}
