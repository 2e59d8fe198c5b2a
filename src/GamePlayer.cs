/*
 * Controls the golfer character shown during a shot: it gives each body part its own material so
 * parts can be recolored one by one, adds and removes a shield effect, and switches between named
 * animation clips. Placement works on two levels: position and rotation go to this object or its
 * parent, while the parent's own parent is swapped to a camera rig, a raycast hit or a pin object,
 * so the component needs a parent transform. SetPlayerHistory stores that hierarchy in the game
 * history for the current shot count.
 */
using MyDebug;
using SharedData;
using UnityEngine;

/// <summary>
/// 게임안에서 슈팅 할떄 움직이는 캐릭터
/// </summary>
public class GamePlayer : MonoBehaviour
{
    /// <summary>
    /// Each name must match a clip on the Animation component, because ChangePlayerAction and
    /// ResetAni look clips up by action.ToString().
    /// </summary>
    public enum ePLAYER_ACTION
    {
        idle,
        swing,
        putting,
        Puttingidle
    }

    public delegate void OnShotEvent();

    public ePLAYER_ACTION CurrentAction;
    public AnimationState CurrentAniState;
    public int PlayerID;
    public int UserID;

    public GameObject SheildEffect;
    protected System.Collections.Generic.List<GameObject> PartsList = new System.Collections.Generic.List<GameObject>();

    public event OnShotEvent OnShotEventHandle;

    /// <summary>
    /// GameObject.Find searches the scene for an active object named after each enum value, and
    /// AddParts reads the renderer of what it gets, so all five objects must be present.
    /// </summary>
    public void GamePlayerInitParts()
    {
        AddParts(GameObject.Find(GamePlayerParts.Player_Cap.ToString()));
        AddParts(GameObject.Find(GamePlayerParts.Player_DownBody.ToString()));
        AddParts(GameObject.Find(GamePlayerParts.Player_Skin.ToString()));
        AddParts(GameObject.Find(GamePlayerParts.Player_UpBody.ToString()));
        AddParts(GameObject.Find(GamePlayerParts.Player_Foot.ToString()));
    }

    public void AddParts(GameObject part)
    {
        // The renderer's material is replaced by a copy before the part is listed, so later
        // ConvertColor calls change that copy.
        Material Mat = Instantiate(part.GetComponent<Renderer>().material);
        part.GetComponent<Renderer>().material = Mat;
        PartsList.Add(part);
    }

    public void PartsColor(GamePlayerParts part, Color color)
    {
        GameObject result = null;
        result = PartsList.Find(obj => obj.name.Equals(part.ToString()));
        if (result)
        {
            ConvertColor(result, color);
        }
    }

    public void AddShieldEffect()
    {
        if (SheildEffect != null)
        {
            return;
        }
        GameObject _preEffect = Resources.Load("Prefab/Effect/Shield") as GameObject;
        SheildEffect = Instantiate(_preEffect);
        // The shield sits 30 units above the character on y and keeps the prefab's own z, then is
        // parented so it follows the character.
        SheildEffect.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 30, SheildEffect.transform.position.z);
        SheildEffect.transform.parent = gameObject.transform;
    }

    public void DeleteShieldEffect()
    {
        if (SheildEffect != null)
        {
            Destroy(SheildEffect);
        }
    }

    public void ConvertColor(GameObject part, Color color)
    {
        part.GetComponent<Renderer>().material.color = color;
    }

    /// <summary>
    /// 플레이어가 드라이브를 치기 시작할때
    /// </summary>
    public void OnShotImpactEvent()
    {
        if (OnShotEventHandle != null)
        {
            OnShotEventHandle();
        }
    }

    /// <summary>
    /// 카메라 그리드 백스윙 카메라에 플레이어가 부착하기
    /// </summary>
    public void AttachGamePlayer(Vector3 pos, GameObject attachObj, float angle)
    {
        // This object is turned to 180 on y and the given angle on z, while SetPlayerPos turns the
        // parent instead.
        transform.localEulerAngles = new Vector3(0, 180, angle);
        transform.transform.position = pos;
        transform.parent.transform.parent = attachObj.transform;
    }

    /// <summary>
    /// 플레이어 캐릭터를 부모를 없애는 함수
    /// </summary>
    public void DetachGamePlayer()
    {
        transform.parent.transform.parent = null;
    }

    /// <summary>
    /// 카메라에 바운스 하는 함수
    /// </summary>
    public void AttachParent(Transform obj)
    {
        transform.parent.transform.parent = obj;
    }

    public void RayCastPosition(Vector3 dir, Vector3 ballpos)
    {
        RaycastHit hits;

        Vector3 tempBallPos = new Vector3(ballpos.x, ballpos.y, ballpos.z);

        // Casts up to 80 units from the ball along dir; on a hit the character moves to the hit
        // point and its parent hangs under the struck collider's object, and on a miss nothing
        // changes.
        if (Physics.Raycast(tempBallPos, dir, out hits, 80))
        {
            tempBallPos.y = hits.point.y;
            transform.position = hits.point;
            transform.parent.transform.parent = hits.collider.gameObject.transform;
        }
    }

    public Vector3 GetRaycastPos(Vector3 dir, Vector3 pos)
    {
        RaycastHit hits;

        if (Physics.Raycast(pos, dir, out hits, 100))
        {
            return hits.point;
        }
        // With no hit within 100 units the parent's position is returned, or this object's own
        // when it has no parent.
        return transform.parent != null ? transform.parent.transform.position : transform.position;
    }

    /// <summary>
    /// 핀 위치 캐릭터 배치하는 함수
    /// </summary>
    public void SetPlayerPos(Vector3 pos, GameObject attachObj = null, float angle = 0)
    {
        // With no attachObj nothing happens, not even the move, so a call passing only pos has no
        // effect.
        if (attachObj == null)
        {
            return;
        }
        transform.parent.transform.localEulerAngles = new Vector3(0, 0, angle);
        transform.transform.position = pos;
        transform.parent.transform.parent = attachObj.transform;
    }

    /// <summary>
    /// 게임 플레이어 액션 변경 함수
    /// </summary>
    public void ChangePlayerAction(ePLAYER_ACTION action)
    {
        // Asking for the current action again does nothing, so Start resets and plays its clip
        // through ResetAni itself.
        if (CurrentAction == action) { return; }
        // ResetAni runs while CurrentAction still holds the old action, so it starts the old clip
        // before the Play call below replaces it.
        ResetAni();
        // The state is found by clip name, so a clip with the action's name must exist for the
        // weight to be set.
        CurrentAniState = gameObject.GetComponent<Animation>()[action.ToString()];
        Animation comp = this.GetComponent<Animation>();
        comp.cullingType = AnimationCullingType.AlwaysAnimate;
        CurrentAction = action;
        comp.Play(action.ToString());
        CurrentAniState.weight = 1;        
    }

    /// <summary>
    /// 애니매이션을 처음 모양으로 리셋 해주는 함수 
    /// </summary>
    public void ResetAni()
    {
        GetComponent<Animation>().Stop();
        // Sampling the first frame of the putting clip puts the model in a known pose whatever
        // action was active, so that clip must exist.
        gameObject.SampleAnimation(gameObject.GetComponent<Animation>()[ePLAYER_ACTION.putting.ToString()].clip, 0.0f);
        GetComponent<Animation>().Play(CurrentAction.ToString());
    }

    /// <summary>
    /// 현재 유저 정보 
    /// </summary>
    public void CurrentPlayerInfo(int playerID)
    {

    }
    void Start()
    {
        ResetAni();
        ChangePlayerAction(CurrentAction);
    }

    // Update is called once per frame
    void Update()
    {
    
    }
    #region GameRecord
    /// <summary>
    /// 게임 플레이 데이타 넣기
    /// </summary>
    public void SetPlayerHistory(float angle)
    {
        GameHistory.HistoryData _data =null;

        // Reuses the history entry already stored for the current TotalShotCount and player type,
        // or makes a new one.
        _data = GameManager.Instance.GameHistoryList.FindHistoryData(GameManager.Instance.TotalShotCount, GameHistory.HistoryDataType.GamePlayerType);

        if (_data == null)
        {
            _data = new GameHistory.HistoryData();
        }
       
        _data.SetHistoryData(GameHistory.HistoryDataType.GamePlayerType, transform.parent.parent==null ? null : transform.parent.parent.gameObject,
           transform.parent, transform, angle);

        GameManager.Instance.GameHistoryList.AttachHistoryData(GameManager.Instance.TotalShotCount, _data, false);
    }
    #endregion
}
