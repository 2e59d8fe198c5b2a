/*
 * Holds the tip names for each tutorial category as public string lists that Unity serializes and
 * fills in from the editor, plus a helper that copies one list's entries onto another.
 */
using UnityEngine;
using System.Collections.Generic;

using SharedData;

public class TutorialListManager : MonoBehaviour
{
    public List<string> BlowingTipList;
    public List<string> LightRodTipList;
    public List<string> BrushingTipList;
    public List<string> HazardTipList;
    public List<string> GameInitUITipList;
    //맵상 Tip 갯수
    //유니티에서 삽입
    public List<string> BlockTipList;
    public List<string> RotateMapTipList;
    public List<string> RainMapTipList;
    public List<string> FogMapTipList;

    public List<string> ItemTipList;
    public List<string> ElectricBallTipList;
    public List<string> PowerBallTipList;
    public List<string> FrozenBallTipList;
    public List<string> GlueBallTipList;
    public List<string> GravityBallTipList;
    public List<string> BunkerHazardTipList;

    public List<string> MulliganTipList;
    public List<string> ClockItemTipList;
    public List<string> InGameParTipList;
    public List<string> InGameTimeTipList;

    public void ReturnTipList(TutorialType type , ref List<string> list)
    {
    }

    /// <summary>
    /// Appends each entry of datalist to the end of returnlist in order, keeping what returnlist
    /// already holds and copying duplicates as they are; an empty datalist leaves returnlist
    /// unchanged.
    /// </summary>
    private void TipListData(List<string> datalist, ref List<string> returnlist)
    {

        foreach (string filename in datalist)
        {
            returnlist.Add(filename);
        }
    }


    /// <summary>
    /// Marked serializable so Unity can store its TipName list when this type is used as a field.
    /// </summary>
    [System.Serializable]
    public class TutorialData
    {
        public List<string> TipName;
    }


}
