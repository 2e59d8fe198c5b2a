/*
 * Holds inspector-assigned references for one quick button: its button, toggle, labels and
 * sprites, plus an index and generic int and bool values. It has no behaviour of its own.
 */
using UnityEngine;
using SharedData;

public class QuickButtonInfo : MonoBehaviour
{
    public UIImageButton Btn;
    public UIToggle      Toggle;
    public UILabel       Label;
    public UILabel       Etc1;
    public UILabel       Etc2;
    public UILabel       Etc3;
    public UISprite      SaleSpr;
    public UISprite      BgSpr;
    public UISprite      DisSpr;
    public UISprite      EtcSpr;
    public int           BtnIndex;
    public bool          EtcBool;
    public int           EtcInt1;
    public int           EtcInt2;
}
