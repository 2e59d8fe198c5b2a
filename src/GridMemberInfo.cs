/*
 * Holds the Inspector-assigned widgets of one grid entry and its BtnIndex; it has no behaviour,
 * and other code reads and fills these fields.
 */
using UnityEngine;

public class GridMemberInfo : MonoBehaviour 
{
	public UIImageButton InfoButton;
	public UILabel InfoComment;
	public UILabel InfoTitle;
	public UISprite InfoButtonSpr;
	public UISprite GradeSpr;
	public UISprite MainSpr;
	public UISprite ClearSpr;
	public UISprite LockSpr;
	public UILabel PointLabel;
	public int BtnIndex;
	public UIProgressBar Progress;
	public UIProgressBar MaxProgress;
	public UILabel MaxPointLabel;
	public GameObject OpenObject;
	public GameObject CloseObject;
	public UILabel Etc1;
	public UILabel Etc2;
}
