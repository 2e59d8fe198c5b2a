/*
 * Tracks the missions of a round and decides when they are cleared. InitializeMission looks up a
 * mission description, builds a MissionData for it and for its linked missions, and announces each
 * one through events. Gameplay code feeds inputs into MissionTypeCheck: character codes for string
 * missions, and digits or operator codes for calculation missions, where a negative value takes
 * back the last input. CheckMissionListClearValue ANDs the checks of all missions and raises the
 * all-clear or failure event, while Update counts up a time mission's elapsed time and reports the
 * seconds left.
 */
using UnityEngine;

public class GameMission : MonoBehaviour
{
    public delegate void OnMissionEvent(GameMissionDesc.eMISSION_TYPE cleartype, float value);
    public delegate void OnMissionNormalEvent(GameMissionDesc.eMISSION_TYPE cleartype);
    public delegate void OnMissionAllClearEvent();

    public delegate void OnUpdateTimeEvent(float fTime);
    public delegate void OnUpdateAlphaEvent(ValueData data);
    public delegate void OnUpdateCalcEvent(System.Collections.Generic.List<NumberData> list);

    /// <summary>
    /// Listeners are optional and every raise checks for null first, but some outcomes also depend
    /// on whether a listener is attached, such as the time listener in the time mission checks.
    /// </summary>
    public event OnMissionNormalEvent OnNormalClearEventHandler;
    public event OnMissionEvent OnInitMissionEventHandler;
    public event OnUpdateTimeEvent OnUpdateTimeEventHandler;
    public event OnMissionAllClearEvent OnMissionFailedEventHandler;
    public event OnMissionAllClearEvent OnAllMissionClearEventHandler;

    public event OnUpdateAlphaEvent OnUpdateAlphaBetEventHandler;
    public event OnUpdateCalcEvent OnUpdateCalcEventHandler;

    [System.Serializable]
    public class MissionData
    {
        public GameMissionDesc Desc;

        public System.Collections.Generic.List<ValueData> ValueDataList;
        public bool IsClear;
        /// <summary>
        /// Seconds elapsed for a time mission, so the remaining time is the description's
        /// MissionValue minus this.
        /// </summary>
        public float Time;
    }

    [System.Serializable]
    public class ValueData
    {
        public string Factordata;
        public string DefaultColor;
        public string Color;
        /// <summary>
        /// Set once the target is collected; AddMission sets it at the start for punctuation and
        /// space targets, so they never need collecting.
        /// </summary>
        public bool IsTake;
    }

    public enum CalcNumberType
    {
        Number, Symbol,
    }

    [System.Serializable]
    public class NumberData
    {
        /// <summary>
        /// Number for operands and results, Symbol for operators; an operator's CalcNumber holds
        /// its character code as decimal text.
        /// </summary>
        public CalcNumberType type;
        public string CalcNumber;
        public bool IsCalc;
        public int CurStroke;

        public NumberData(CalcNumberType calctype, string number, bool calc = false)
        {
            type = calctype;
            CalcNumber = number;
            IsCalc = calc;
        }
    };

    public System.Collections.Generic.List<MissionData> CurMissionList = new System.Collections.Generic.List<MissionData>();
    public GameMissionDesc.eGAME_MISSION_TYPE CurGameMissionType;
    public int CurGameMissionValue;
    /// <summary>
    /// Holds the calculation being built: operand, operator, operand, and after a wrong evaluation
    /// the result as a fourth entry.
    /// </summary>
    public System.Collections.Generic.List<NumberData> CalcList = new System.Collections.Generic.List<NumberData>();

    public bool GameStart;

    public void InitializeMission(int missionid)
    {
        AddMission(missionid, true);
    }

    private bool CheckFactorData(string factor)
    {
        if (factor.Equals(",")) return true;
        if (factor.Equals("!")) return true;
        if (factor.Equals(".")) return true;
        if (factor.Equals("'")) return true;
        if (factor.Equals(" ")) return true;
        return false;
    }

    /// <summary>
    /// Fires the init event for the new mission and, with initvalue true, adds each linked mission.
    /// The recursion passes false, so the links of linked missions are not followed. Nothing is
    /// added when the lookup returns null.
    /// </summary>
    private void AddMission(int missionid, bool initvalue = false)
    {
        GameMissionDesc desc = null;

        desc = Singleton<GameManager>.Instance.GameMissionDescManager.GetMissionDesc(missionid);

        if (desc == null)
        {
            return;
        }

        MissionData addmission = new MissionData();

        if (desc.TargetList != null)
        {
            addmission.ValueDataList = new System.Collections.Generic.List<ValueData>();
            for (int i = 0; i < desc.TargetList.Count; ++i)
            {
                ValueData data = new ValueData();
                data.Factordata = desc.TargetList[i];
                data.IsTake = CheckFactorData(data.Factordata);
                data.DefaultColor = "[f0f0f0]";
                // A non-empty color list is indexed in step with the targets, so it needs at least
                // as many entries as TargetList.
                data.Color = desc.TargetColorList.Count != 0 ? desc.TargetColorList[i] : "[f0f0f0]";
                addmission.ValueDataList.Add(data);
            }
        }

        addmission.Desc = desc;
        addmission.IsClear = false;
        CurMissionList.Add(addmission);

        // Each added mission overwrites these, so after linking they hold the values of the last
        // linked mission.
        CurGameMissionType = desc.GameMissionType;
        CurGameMissionValue = (int)desc.GameMissionValue;

        if (OnInitMissionEventHandler != null)
        {
            OnInitMissionEventHandler(addmission.Desc.MissionType, addmission.Desc.MissionValue);
        }

        if (initvalue == false)
        {
            return;
        }

        foreach (int linkmissionid in desc.LinkMissionIDList)
        {
            AddMission(linkmissionid, false);
        }
    }

    /// <summary>
    /// Returns false for an empty list. With default arguments, MissionTypeCheck evaluates a
    /// calculation mission and always passes a time mission. When all pass and an all-clear
    /// listener exists, a time mission next to other missions is marked clear if it was not yet
    /// clear and a time listener exists. Otherwise the failure event fires and false is returned;
    /// with no failure listener, all-clear still fires.
    /// </summary>
    public bool CheckMissionListClearValue()
    {
        bool clear = true;
        if (CurMissionList.Count == 0)
        {
            return false;
        }
        foreach (MissionData data in CurMissionList)
        {
            // Uses &= rather than &&, so every mission is still checked after one fails.
            clear &= MissionTypeCheck(data.Desc.MissionType, data);
        }

        if (OnAllMissionClearEventHandler != null && clear)
        {
            MissionData data = FindMissionData(GameMissionDesc.eMISSION_TYPE.eTIME_MISSION);
            if (data != null)
            {
                if( CurMissionList.Count != 1 )
                {
                    if (data.IsClear != true && OnUpdateTimeEventHandler != null)
                    {
                        data.IsClear = true;
                    }
                    else
                    {
                        if (OnMissionFailedEventHandler != null)
                        {
                            OnMissionFailedEventHandler();
                            return false;
                        }
                    }
                }
            }
            OnAllMissionClearEventHandler();
        }

        return clear;
    }

    /// <summary>
    /// Applies one input to a mission and returns whether that mission is now clear. Without data,
    /// the first mission of the type is used, and false is returned if there is none. A
    /// missionvalue of 0 means a plain check; number makes a digit 0 count as an input.
    /// </summary>
    public bool MissionTypeCheck(GameMissionDesc.eMISSION_TYPE type, MissionData data = null, float missionvalue = 0f, bool number = false)
    {
        if (data == null)
        {
            data = CurMissionList.Find(finddata => finddata.Desc.MissionType == type);

            if (data == null)
            {
                return false;
            }
        }

        switch (type)
        {
            // A normal mission clears on its first non-zero value and then stays clear.
            case GameMissionDesc.eMISSION_TYPE.eNORMAL_MISSION:
            {
                if (data.IsClear != true && missionvalue != 0)
                {
                    data.IsClear = true;
                }
            }
           break;
            case GameMissionDesc.eMISSION_TYPE.eNOHAZARD_MISSION:
            break;
            case GameMissionDesc.eMISSION_TYPE.eSTRING_MISSION:
            {
                if (missionvalue == 0)
                {
                    break;
                }
                ValueData find = null;
                // A negative value undoes a pick: the first taken target matching the code
                // -missionvalue is released. For example, -65 releases the target that 65 would
                // take. This path always returns false.
                if (missionvalue < 0)
                {
                    find = data.ValueDataList.Find(
                        temp => temp.Factordata.Equals(((char)(byte)(-1 * missionvalue)).ToString()) && temp.IsTake == true);
                    if (find != null)
                    {
                        find.IsTake = false;

                        if (OnUpdateAlphaBetEventHandler != null)
                        {
                            OnUpdateAlphaBetEventHandler(find);
                        }
                    }
                    return false;
                }
                else
                {
                    // Takes the first untaken target whose text is this single character, so a
                    // letter listed twice needs two inputs.
                    find = data.ValueDataList.Find(
                        temp => temp.Factordata.Equals(((char)(byte)(missionvalue)).ToString()) && temp.IsTake == false);

                    if (find != null)
                    {
                        find.IsTake = true;

                        if (OnUpdateAlphaBetEventHandler != null)
                        {
                            OnUpdateAlphaBetEventHandler(find);
                        }
                    }
                    else
                    {
                        // When no untaken target matches, the value is dropped from the newest
                        // history entry instead: the last DataList element of its item record with
                        // an equal ItemValue is removed.
                        System.Collections.Generic.List<GameHistory.HistoryData> list = null;
                        Singleton<GameManager>.Instance.GameHistoryList.LastHistory(out list);

                        if (list == null)
                        {
                            return false;
                        }
                        GameHistory.GameItemHistoryData itemdata = null;
                        itemdata = (GameHistory.GameItemHistoryData)list.Find(temp => temp.type == GameHistory.HistoryDataType.GameItemType);

                        if (itemdata == null)
                        {
                            return false;
                        }
                        GameHistory.GameItemHistoryData itemhistory = null;
                        foreach (GameHistory.GameItemHistoryData list1 in itemdata.DataList)
                        {
                            if (list1.ItemValue == (int)missionvalue)
                            {
                                itemhistory = list1;
                            }
                        }
                        if (itemhistory != null)
                        {
                            itemdata.DataList.Remove(itemhistory);
                        }
                    }
                }

                // The mission clears only when every target, including the targets taken at the
                // start, is taken.
                foreach (ValueData valdata in data.ValueDataList)
                {
                    if (valdata.IsTake == false)
                    {
                        return false;
                    }
                }
                data.IsClear = true;
            }
            break;
            case GameMissionDesc.eMISSION_TYPE.eCALC_MISSION:
            {
                if (missionvalue == 0 && number == false)
                {
                    data.IsClear = MissionCalcValue((int)data.Desc.MissionValue);
                }
                else
                {
                    // A negative value works as backspace. When a result is present, the result
                    // and the second operand are removed; with two or three entries, only the last
                    // goes. The first operand is never removed.
                    if(missionvalue < 0)
                    {
                        if (CalcList.Count == 4)
                        {
                            CalcList.Remove(CalcList[CalcList.Count - 1]);
                            CalcList.Remove(CalcList[CalcList.Count - 1]);
                        }
                        else if(CalcList.Count > 1)
                        {
                            CalcList.Remove(CalcList[CalcList.Count-1]);
                        }

                        if (OnUpdateCalcEventHandler != null)
                        {
                            OnUpdateCalcEventHandler(CalcList);
                        }
                        return false;
                    }
                    // Input alone never clears the mission, so after listeners get the updated
                    // list, false is returned.
                    CheckCalcList((int)missionvalue);
                    if (OnUpdateCalcEventHandler != null)
                    {
                        OnUpdateCalcEventHandler(CalcList);
                    }
                    return false;
                }
            }
            break;
            case GameMissionDesc.eMISSION_TYPE.eTIME_MISSION:
            {
                // A time mission clears here only when it is the only mission and a time listener
                // exists; otherwise true is returned and IsClear is left unchanged.
                if (OnUpdateTimeEventHandler != null && CurMissionList.Count == 1)
                {
                    data.IsClear = true;
                }
                else
                {
                    return true;
                }
            }
            break;
        }

        if (data.IsClear)
        {
            if (OnNormalClearEventHandler != null)
            {
                // The per-mission clear event fires only when more than one mission is active.
                if(CurMissionList.Count != 1)
                OnNormalClearEventHandler(type);
            }
        }

        return data.IsClear;
    }

    public MissionData FindMissionData(GameMissionDesc.eMISSION_TYPE type)
    {
        return CurMissionList.Find(data => data.Desc.MissionType == type);
    }

    /// <summary>
    /// Lowering elapsed time adds remaining time. For example, MissionValue 60 and Time 20 with
    /// timer 5 give Time 15, so 45 seconds remain.
    /// </summary>
    public void TimeMissionItemValue(int timer)
    {
        MissionData data = FindMissionData(GameMissionDesc.eMISSION_TYPE.eTIME_MISSION);

        if(data == null)
        {
            return;
        }

        data.Time -= timer;

    }

    void Destroy()
    {
        CurMissionList.Clear();
    }


    /// <summary>
    /// Works as a state machine keyed on the count of CalcList and always returns false. Empty:
    /// only a digit starts the list. One entry: a digit replaces an entered operand but not a
    /// computed result, and an operator is appended. Two: a digit is appended as the second
    /// operand, and an operator replaces the current one. Three: a digit replaces the second
    /// operand, and operators are ignored. Four: digits are ignored, and an operator restarts the
    /// list from the result.
    /// </summary>
    bool CheckCalcList(int calcdata)
    {
        if (CalcList.Count == 1)
        {
            if (!IsSymbolValue(calcdata))
            {
                if (!CalcList[0].IsCalc)
                {
                    CalcList[0].CalcNumber = calcdata.ToString();
                }
                return false;
            }
            AddCalcList(calcdata, true);
            return false;
        }
        if(CalcList.Count == 0)
        {
            if (!IsSymbolValue(calcdata))
            {
                AddCalcList(calcdata);
            }
            return false;
        }

        if (CalcList.Count == 2)
        {
            if (!IsSymbolValue(calcdata))
            {
                // A zero is refused as the second operand after any of the four operators.
                if (calcdata == 0)
                {
                    if(CalcList[1].CalcNumber.Equals("47") ||
                    CalcList[1].CalcNumber.Equals("42") ||
                    CalcList[1].CalcNumber.Equals("43") ||
                    CalcList[1].CalcNumber.Equals("45"))
                    {
                        // 다른 버그 방지용.
                        return false;
                    }
                }
                AddCalcList(calcdata);
                return false;
            }
            CalcList[1].CalcNumber = calcdata.ToString();
            return false;
        }

        if (CalcList.Count == 3)
        {
            if (!IsSymbolValue(calcdata))
            {
                // Refusing zero after the division operator keeps the divisor non-zero for
                // MissionCalcValue.
                if (calcdata == 0 && CalcList[1].CalcNumber.Equals("47"))
                {
                    return false;
                }
                CalcList[2].CalcNumber = calcdata.ToString();
            }
            return false;
        }

        if (CalcList.Count == 4)
        {
            if (!IsSymbolValue(calcdata))
            {
                return false;
            }

            // For example, after 3 + 4 is checked against 10, the list holds 3, +, 4, 7. An
            // operator here leaves 7, still flagged as a result, followed by that operator.
            NumberData tempdata = CalcList[3];
            CalcList.Clear();
            AddCalcList(System.Convert.ToInt32(tempdata.CalcNumber), false, tempdata.IsCalc);
            AddCalcList(calcdata, true);
        }

        return false;
    }

    /// <summary>
    /// Needs exactly three entries and uses integer arithmetic, returning true when the result
    /// equals missionvalue. On a mismatch the result is appended as a flagged fourth entry and the
    /// calc event fires, which moves CheckCalcList into its restart state.
    /// </summary>
    public bool MissionCalcValue(int missionvalue)
    {
        int calcval = 0;

        if (CalcList.Count != 3)
        {
            return false;
        }
        // Each case matches an operator code stored as text; any other text returns false.
        switch (CalcList[1].CalcNumber)
        {
            case "42":
            {
                calcval = System.Convert.ToInt32(CalcList[0].CalcNumber) * System.Convert.ToInt32(CalcList[2].CalcNumber);

                if (calcval == missionvalue)
                {
                    return true;
                }

                AddCalcList(calcval, false, true);
            }
            break;
            case "43":
            {
                calcval = System.Convert.ToInt32(CalcList[0].CalcNumber) + System.Convert.ToInt32(CalcList[2].CalcNumber);

                if (calcval == missionvalue)
                {
                    return true;
                }

                AddCalcList(calcval, false, true);
            }
            break;
            case "47":
            {
                calcval = System.Convert.ToInt32(CalcList[0].CalcNumber) / System.Convert.ToInt32(CalcList[2].CalcNumber);

                if (calcval == missionvalue)
                {
                    return true;
                }

                AddCalcList(calcval, false, true);
            }
            break;
            case "45":
            {
                calcval = System.Convert.ToInt32(CalcList[0].CalcNumber) - System.Convert.ToInt32(CalcList[2].CalcNumber);

                if (calcval == missionvalue)
                {
                    return true;
                }

                AddCalcList(calcval, false, true);
            }
            break;
        }

        return false;
    }

    /// <summary>
    /// Refuses a plain number equal to an operator code unless it is flagged as a symbol or a
    /// result. Only appending a result raises the calc event here.
    /// </summary>
    bool AddCalcList(int calcdata, bool symbol = false, bool calc = false)
    {
        if (IsSymbolValue(calcdata) && symbol == false && calc == false)
        {
            return false;
        }

        CalcList.Add(new NumberData(symbol ? CalcNumberType.Symbol : CalcNumberType.Number, calcdata.ToString(), calc));

        if (calc == true)
        {
            if (OnUpdateCalcEventHandler != null)
            {
                OnUpdateCalcEventHandler(CalcList);
            }
        }

        return true;
    }

    bool IsSymbolValue(int numbervalue)
    {
        int Multiply = '*';
        int Plus = '+';
        int Minus = '-';
        int Divide = '/';

        if (numbervalue == Multiply ||
            numbervalue == Plus ||
            numbervalue == Minus ||
            numbervalue == Divide)
        {
            return true;
        }

        return false;
    }

    void Start()
    {
    }

	// Update is called once per frame
    void Update()
    {
        if (CurMissionList.Count == 0)
        {
            return;
        }
        // Only a time mission is timed, and only while the game is started and not paused.
        MissionData data = FindMissionData(GameMissionDesc.eMISSION_TYPE.eTIME_MISSION);
        if (data == null)
        {
            return;
        }
        if (Singleton<GameManager>.Instance.CurGameSate == SharedData.InGameState.PauseState)
        {
            return;
        }
        if (GameStart == false)
        {
            return;
        }
        data.Time += Time.deltaTime;

        if(OnUpdateTimeEventHandler != null)
        {
            // The reported value goes negative once elapsed time passes MissionValue.
            OnUpdateTimeEventHandler(data.Desc.MissionValue-data.Time);
        }
    }
}
