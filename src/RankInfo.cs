/*
 * Holds label and sprite references for one ranking row.
 */
using UnityEngine;

public class RankInfo : MonoBehaviour
{
    public UILabel Number;
    public UILabel Name;
    public UILabel Point;
    public UISprite Country;
    public UISprite BackSlot;
}
