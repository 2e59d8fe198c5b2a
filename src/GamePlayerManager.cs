/*
 * Keeps player records in memory by character id and answers questions about each player's courses
 * and stages, grouped by title name. Almost every method walks the same chain, player by id,
 * course list by title, course by CourseID, stage by StageID, and returns null, 0, false or
 * CourseState.Close at the first missing link. Grades and maximum points come from GameManager's
 * Config under keys built from course, stage and map ids, while points and states come from the
 * in-memory stage data; ResetStageList writes both.
 */
using SharedData;
using System.Collections.Generic;

public class GamePlayerManager
{
    /// <summary>
    /// Public, so entries can also be added or replaced directly, outside the first-wins rule of
    /// AddPlayer.
    /// </summary>
    public Dictionary<int, PlayerData> PlayerList = new Dictionary<int, PlayerData>();

    public void AddPlayer(int playerid, PlayerData player)
    {
        PlayerData _data = null;

        // An id already present keeps its first record; the new one is ignored without notice.
        if (!(PlayerList.TryGetValue(playerid, out _data)))
        {
            PlayerList.Add(playerid, player);
        }
    }

    /// <summary>
    /// 간단한 플레이어 정보
    /// </summary>
    /// <param name="playerid"></param>
    /// <returns></returns>
    public PlayerData FindPlayer(int playerid)
    {
        PlayerData _data = null;

        if (PlayerList.Count <=0)
        {
            return null;
        }
        // A missing id leaves _data null, so the result is null just as for an empty list.
        PlayerList.TryGetValue(playerid, out _data);

        return _data;
    }

    /// <summary>
    /// 코스 리스트를 찾는다.
    /// </summary>
    /// <param name="titlename"></param>
    /// <returns></returns>
    public List<PlayerData.CourseData> FindTitleCourseList(int charid, string titlename)
    {
        PlayerData _data = null;

        List<PlayerData.CourseData> _stagedatalist = null;

        _data = FindPlayer(charid);

        if (_data == null)
        {
            return null;
        }

        // Unlike the getters below, an unknown title is not a dead end here: an empty list is
        // created and stored under it, so the caller can fill the returned list and later lookups
        // find it.
        if ( !(_data.UserCourseList.TryGetValue(titlename, out _stagedatalist)))
        {
            _stagedatalist = new List<PlayerData.CourseData>();

            _data.UserCourseList.Add(titlename, _stagedatalist);
        }

        return _stagedatalist;
    }

    /// <summary>
    /// In any mode other than normal, newcourse also keeps the value passed in, so callers must set
    /// it before the call.
    /// </summary>
    public void UpdateUserCourseData(int charid, int courseid, int stageid, CourseState state,string titlename,int mapid ,ref bool newcourse)
    {
        PlayerData _data =null;
        PlayerData.CourseData _currentCourse =null;
        PlayerData.CourseData.StageData _currentStage = null;

        List<PlayerData.CourseData> _coursedatalist = null;

        _data = FindPlayer(charid);

        if (_data ==null)
        {
            return;
        }


        // Nothing is updated unless the title, course and stage all exist; newcourse is left
        // unchanged in that case.
        if (_data.UserCourseList.Count ==0)
        {
            return;
        }

        if (!(_data.UserCourseList.TryGetValue(titlename ,out _coursedatalist)))
        {
            return;
        }

        _currentCourse = _coursedatalist.Find(tempcourse => tempcourse.CourseID == courseid);

        if (_currentCourse==null)
        {
            return;
        }

        _currentStage = _currentCourse.StageList.Find(tempstage => tempstage.StageID == stageid);

        if (_currentStage == null)
        {
            return;
        }

        // The state is written before the map lookup, so in normal mode a missing map description
        // still leaves the new state in place while newcourse and Grade stay untouched.
        _currentStage.State =state;

        // Compared with the NormalMode enum name, so the title key must be spelled exactly like
        // that name, case included.
        if (titlename.Equals(SharedData.GameMode.NormalMode.ToString()))
        {
            GameMapDesc _mapdesc = GameManager.Instance.GameMapDescManager.GetMapDesc(mapid);

            if (_mapdesc == null)
            {
                return;
            }

            // Only normal mode does this: a map whose StageNumber is 9 sets newcourse.
            newcourse = _mapdesc.StageNumber == 9;

            // The grade rises by one only when newcourse is set and CourseID is a multiple of 3:
            // CourseID 6 on a map with StageNumber 9 lifts Grade 2 to 3, while CourseID 4 leaves
            // it alone.
            _data.Grade = (newcourse && ((_currentCourse.CourseID % 3) == 0)) ? ++_data.Grade : _data.Grade;
        }
    }

    public PlayerData.CourseData GetCourseData(int charid, string titlename, int courseid)
    {
        PlayerData _data = null;
        PlayerData.CourseData _currentCourse = null;

        List<PlayerData.CourseData> _coursedatalist = null;

        _data = FindPlayer(charid);

        if (_data == null)
        {
            return null;
        }

        if (!(_data.UserCourseList.TryGetValue(titlename, out _coursedatalist)))
        {
            return null;
        }

        _currentCourse = _coursedatalist.Find(temp => temp.CourseID == courseid);

        if (_currentCourse == null)
        {
            return null;
        }
        return _currentCourse;
    }

    /// <summary>
    /// 해당 코스 스테이지들이 모두 Play 상태인지 체크
    /// </summary>
    /// <param name="charid"></param>
    /// <param name="titlename"></param>
    /// <param name="courseid"></param>
    /// <returns></returns>
    public bool IsAllStageListPlay(int charid, string titlename, int courseid)
    {
        // True only when every stage of the course has a grade stored in Config other than None; a
        // course with no stages gives true.
        PlayerData _data = null;
        PlayerData.CourseData _currentCourse = null;

        List<PlayerData.CourseData> _coursedatalist = null;

        _data = FindPlayer(charid);

        if (_data == null)
        {
            return false;
        }

        if (!(_data.UserCourseList.TryGetValue(titlename, out _coursedatalist)))
        {
            return false;
        }

        _currentCourse = _coursedatalist.Find(temp => temp.CourseID == courseid);

        if (_currentCourse == null)
        {
            return false;
        }

        foreach (PlayerData.CourseData.StageData _stage in _currentCourse.StageList)
        {
            // The key is course, stage and map id joined by underscores plus "_Grade": course 2,
            // stage 5, map 31 reads "2_5_31_Grade".
            string _grade = GameManager.Instance.Config.GetValueString(courseid + "_" + _stage.StageID + "_" + _stage.MapID + "_Grade");
            MapGrade _mapgrade = MapGrade.None;
            if (!_grade.Equals(string.Empty))
            {
                // Enum.Parse throws on a stored name that MapGrade does not define.
                _mapgrade = (MapGrade)System.Enum.Parse(typeof(MapGrade), _grade);
            }

            // This checks the grade saved in Config, not the in-memory Grade that
            // GetCurCourseGoldGradeCount counts.
            if (_grade.Equals(string.Empty) || _mapgrade == MapGrade.None)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 코스 리웍 지급된 코스인지 체크
    /// </summary>
    /// <returns></returns>
    public bool IsCourseReward(int charid, string titlename, int courseid)
    {
        PlayerData _data = null;
        PlayerData.CourseData _currentCourse = null;

        List<PlayerData.CourseData> _coursedatalist = null;

        _data = FindPlayer(charid);

        if (_data == null)
        {
            return false;
        }

        if (!(_data.UserCourseList.TryGetValue(titlename, out _coursedatalist)))
        {
            return false;
        }

        _currentCourse = _coursedatalist.Find(temp => temp.CourseID == courseid);

        if (_currentCourse == null)
        {
            return false;
        }

        // The course counts only when every stage has a nonzero CurPoint; an empty stage list
        // gives true.
        foreach (PlayerData.CourseData.StageData _stage in _currentCourse.StageList)
        {
            if (_stage.CurPoint == 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 골드 등급 개수 카운트
    /// </summary>
    /// <returns></returns>
    public int GetCurCourseGoldGradeCount(int charid, string titlename, int courseid)
    {
        PlayerData _data = null;
        PlayerData.CourseData _currentCourse = null;

        List<PlayerData.CourseData> _coursedatalist = null;

        int _count = 0;

        _data = FindPlayer(charid);

        if (_data == null)
        {
            return 0;
        }

        if (!(_data.UserCourseList.TryGetValue(titlename, out _coursedatalist)))
        {
            return 0;
        }

        _currentCourse = _coursedatalist.Find(temp => temp.CourseID == courseid);

        if (_currentCourse == null)
        {
            return 0;
        }

        // Counts the in-memory Grade of each stage; an unknown player, title or course gives 0,
        // the same as a course with no gold stages.
        foreach (PlayerData.CourseData.StageData _stage in _currentCourse.StageList)
        {
            if (_stage.Grade == MapGrade.Gold)
            {
                _count++;
            }
        }
        return _count;
    }

    public void ResetStageList(int charid, string titlename, int courseid)
    {
        PlayerData _data = null;
        PlayerData.CourseData _currentCourse = null;

        List<PlayerData.CourseData> _coursedatalist = null;

        _data = FindPlayer(charid);

        if (_data == null)
        {
            return;
        }

        if (!(_data.UserCourseList.TryGetValue(titlename, out _coursedatalist)))
        {
            return;
        }

        _currentCourse = _coursedatalist.Find(temp => temp.CourseID== courseid);

        if (_currentCourse == null)
        {
            return;
        }
        // Each stage goes back to zero points and Open, and both values are saved under the
        // "_State" and "_Point" keys so the reset persists; grades are not touched.
        foreach (PlayerData.CourseData.StageData tempStagedata in _currentCourse.StageList)
        {
            tempStagedata.CurPoint = 0;
            tempStagedata.State = CourseState.Open;
            GameManager.Instance.Config.SetValue(courseid+"_"+tempStagedata.StageID+"_"+tempStagedata.MapID + "_State",tempStagedata.State);
            GameManager.Instance.Config.SetValue(courseid+"_"+tempStagedata.StageID+"_"+tempStagedata.MapID +  "_Point", tempStagedata.CurPoint);
        }
        _currentCourse.CurPoint = 0;
        // The course total uses a different key shape, "Course = " then the id, so course 3 writes
        // "Course = 3_Point"; the course's CourseState is left as it was.
        GameManager.Instance.Config.SetValue("Course = "+courseid+"_Point", _currentCourse.CurPoint);
    }

    public PlayerData.CourseData.StageData GetStageData(int charid, int courseid, int stageid, string titlename)
    {
        PlayerData _data = null;
        PlayerData.CourseData _currentCourse = null;
        PlayerData.CourseData.StageData _currentStage = null;

        List<PlayerData.CourseData> _coursedatalist = null;

        _data = FindPlayer(charid);

        if (_data == null)
        {
            return null;
        }

        if (!(_data.UserCourseList.TryGetValue(titlename, out _coursedatalist)))
        {
            return null;
        }

        _currentCourse = _coursedatalist.Find(temp => temp.CourseID == courseid);

        if (_currentCourse == null)
        {
            return null;
        }

        // List.Find returns the first stage whose StageID matches, so with duplicate StageIDs the
        // later ones are never returned.
        _currentStage = _currentCourse.StageList.Find(find => find.StageID == stageid);

        if (_currentStage == null)
        {
            return null;
        }
        return _currentStage;
    }

    public CourseState IsStageDataState(int charid, int courseid, int stageid, string titlename)
    {
        PlayerData _data = null;
        PlayerData.CourseData _currentCourse = null;
        PlayerData.CourseData.StageData _currentStage = null;

        List<PlayerData.CourseData> _coursedatalist = null;

        _data = FindPlayer(charid);

        if (_data == null)
        {
            return CourseState.Close;
        }

        if (!(_data.UserCourseList.TryGetValue(titlename, out _coursedatalist)))
        {
            return CourseState.Close;
        }

        _currentCourse = _coursedatalist.Find(temp => temp.CourseID == courseid);

        if (_currentCourse == null)
        {
            return CourseState.Close;
        }

        _currentStage = _currentCourse.StageList.Find(find => find.StageID == stageid);

        if (_currentStage == null)
        {
            return CourseState.Close;
        }
        // A missing player, title, course or stage all read as Close, so callers cannot tell them
        // apart from a stage that is really closed.
        return _currentStage.State;
    }

    public CourseState IsCourseDataState(int charid, string titlename,int courseid)
    {
        PlayerData _data = null;
        PlayerData.CourseData _currentCourse = null;

        List<PlayerData.CourseData> _coursedatalist = null;

        _data = FindPlayer(charid);

        if (_data == null)
        {
            return CourseState.Close;
        }

        if (!(_data.UserCourseList.TryGetValue(titlename, out _coursedatalist)))
        {
            return CourseState.Close;
        }

        _currentCourse = _coursedatalist.Find(temp => temp.CourseID == courseid);

        if (_currentCourse == null)
        {
            return CourseState.Close;
        }
        // As with stages, Close here can also mean the course was not found.
        return _currentCourse.CourseState;
    }

    public int GetCoursePoint(int charid, string titlename,int courseid)
    {
        PlayerData _data = null;
        PlayerData.CourseData _currentCourse = null;

        List<PlayerData.CourseData> _coursedatalist = null;

        _data = FindPlayer(charid);

        if (_data == null)
        {
            return 0;
        }

        if (!(_data.UserCourseList.TryGetValue(titlename, out _coursedatalist)))
        {
            return 0;
        }

        _currentCourse = _coursedatalist.Find(temp => temp.CourseID == courseid);

        if (_currentCourse == null)
        {
            return 0;
        }

        // The total is rebuilt from the stages on each call: stages with 10, 20 and 0 points give
        // 30.
        int _temppoint = 0;

        foreach (PlayerData.CourseData.StageData _stage in _currentCourse.StageList)
        {
            // Each CurPoint is cast to int before adding, so any fraction is dropped stage by
            // stage.
            _temppoint += (int)_stage.CurPoint;
        }

        // The sum is also written back to the course's CurPoint, so this getter updates the record
        // it reads.
        _currentCourse.CurPoint = _temppoint;

        return _temppoint;
    }

    public int GetCourseMaxPoint(int charid, string titlename, int courseid)
    {
        PlayerData _data = null;
        PlayerData.CourseData _currentCourse = null;

        List<PlayerData.CourseData> _coursedatalist = null;

        _data = FindPlayer(charid);

        if (_data == null)
        {
            return 0;
        }

        if (!(_data.UserCourseList.TryGetValue(titlename, out _coursedatalist)))
        {
            return 0;
        }

        _currentCourse = _coursedatalist.Find(temp => temp.CourseID == courseid);

        if (_currentCourse == null)
        {
            return 0;
        }

        int _maxpoint = 0;

        foreach (PlayerData.CourseData.StageData _stage in _currentCourse.StageList)
        {
            // Maximum points come only from Config, one "_MaxPoint" key per stage, not from the
            // stage objects.
            _maxpoint += GameManager.Instance.Config.GetValueInt(courseid+"_"+_stage.StageID +"_"+_stage.MapID + "_MaxPoint");
        }
        return _maxpoint;
    }
}
