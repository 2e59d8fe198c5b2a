/*
 * Drives a collectible item that a GameBall takes by entering its trigger, which hides the item,
 * or by colliding with it, which recolors it and may shake it. TakeSetting applies the effect by
 * type: it grows the ball's collider for Explosion, resets the ball's scale for BigBallItem and
 * records the other types in history, then notifies the ball, spawns the take effect and plays the
 * sound. Start builds the color list, derives itemValue and picks the atlas sprite.
 * GameItemObjectLoad re-arms the item, and FixedUpdate spins it and ends the shake after
 * VibrateTime.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameItemObject : MonoBehaviour
{

    /// <summary>
    /// The type picks the branches taken in TakeSetting, Start and GameItemObjectLoad.
    /// </summary>
    public enum ItemType
    {
        TimeItem,
        PointItem,
        RandomBoxItem,
        StringItem,
        NumberItem,
        SymbolItem,
        Explosion,
        BigBallItem,
        JigSawItem,
        NormalItem,   // 일반 공일때
        GemItem,
    }

    /// <summary>
    /// 아이템 타입
    /// </summary>
    public ItemType itemtype;

    /// <summary>
    /// 아이템 수치
    /// </summary>
    public int itemValue;

    /// <summary>
    /// 아이템 문자열 수치
    /// </summary>
    public string itemstringValue;

    /// <summary>
    /// 회전 속도
    /// </summary>
    public float rotatespeed = 100.0f;

    /// <summary>
    /// 회전할지 여부
    /// </summary>
    public bool DontRotate = false;

    /// <summary>
    /// 아이템 생성이 가능한가에 대한 랜덤값
    /// </summary>
    public float RandomValue;

    // 아이템 효과
    public GameObject TakeEffect;

    // 아이템의 컬러
    public Color ItemColor = new Color();

    // 아이템을 먹었을때 플레이 사운드
    public AudioClip TakeSound;

    // U P Vector
    public Vector3 GameObjectUpVector;

    // 흔들림 간격
    public float VibrateTime;

    // 흔들림 유무
    public bool IsShake;

    // Item Box Atlas
    public UIAtlas ItemBoxAtlas;

    // 공이 한번 부딪쳤는지 못부딪쳤는지 체크
    protected bool OnceCollision = false;

    // 오브젝트의 포지션
    protected Vector3 ObjectPos;

    // 이펙트
    protected GameObject Effect;

    // 백업 타임
    protected float VibrateDelayTime;

    // 아이템 랜덤 컬러 리스트
    protected List<Color> ItemRandomColorList = new List<Color>();

    // 아이템 생성이 가능한가에 대한
    public bool RandomEnable { get; protected set; }

    // 충돌이 일어났을때
    public void OnTriggerEnter(Collider collider)
    {
        GameBall gameball = collider.GetComponent<GameBall>();

        if (gameball == null)
        {
            return;
        }

        // A trigger pickup is used up at once: the item is hidden right after TakeSetting, with no
        // recolor or shake.
        TakeSetting(collider.gameObject);

        gameObject.SetActive(false);
    }

    // 충돌이 일어났을때
    public void OnCollisionEnter(Collision collision)
    {
        // OnceCollision blocks further collision pickups until FixedUpdate clears it when
        // VibrateDelayTime reaches VibrateTime; VibrateDelayTime is zeroed only in
        // GameItemObjectLoad, so a later collision before a reload ends its shake on the next
        // physics step.
        if (OnceCollision)
        {
            return;
        }

        GameBall gameball = collision.collider.gameObject.GetComponent<GameBall>();

        if (gameball == null)
        {
            return;
        }

        TakeSetting(collision.gameObject);

        GetComponent<Renderer>().material.SetColor("_SubColor", RandomColor());

        OnceCollision = true;

        if (IsShake)
        {
            // The position is stored before the tween starts so ResetComponentValue can put the
            // item back.
            ObjectPos = transform.localPosition;

            TweenPosition tp = gameObject.AddComponent<TweenPosition>();
            // At local x 10 the tween ping-pongs between 11.5 and 8.5, each leg taking 0.1
            // seconds, until ResetComponentValue destroys the component.
            tp.from = new Vector3(ObjectPos.x + 1.5f, ObjectPos.y, ObjectPos.z);
            tp.to = new Vector3(ObjectPos.x - 1.5f, ObjectPos.y, ObjectPos.z);
            tp.duration = 0.1f;
            tp.style = UITweener.Style.PingPong;
        }
    }

    /// <summary>
    /// 아이템 먹었을때 세팅
    /// </summary>
    /// <param name="ball"></param>
    public void TakeSetting(GameObject ball)
    {
        // Each Explosion pickup multiplies the ball's current SphereCollider radius by itemValue:
        // a radius of 0.5 with itemValue 3 becomes 1.5, and a second pickup makes it 4.5.
        if (itemtype == ItemType.Explosion)
        {
            GameBall gameball = ball.gameObject.GetComponent<GameBall>();
            gameball.GetComponent<SphereCollider>().radius = gameball.GetComponent<SphereCollider>().radius * itemValue;
        }
        else if (itemtype == ItemType.BigBallItem)
        {
            // BigBallItem sets the ball's scale to one rather than scaling it from its current
            // size.
            GameBall gameball = ball.gameObject.GetComponent<GameBall>();
            gameball.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            // Only types other than Explosion and BigBallItem are recorded, so those two leave no
            // history entry for the shot.
            HistoryItem();
        }

        if (itemtype == ItemType.JigSawItem)
        {
            // 지그조각 체크해주기
            GameJigsListObject jigsObject = gameObject.transform.parent.GetComponent<GameJigsListObject>();

            if (jigsObject)
            {
                jigsObject.CheckList(gameObject.name);
            }
        }

        // The ball receives the type and value; for Explosion the same itemValue is also the
        // radius factor and the effect scale.
        ball.gameObject.GetComponent<GameBall>().OnItemTakeTriggerEvent(itemtype, itemValue, false);

        // 부모 해제
        ball.gameObject.transform.parent = null;

        if (TakeEffect != null)
        {
            // Any previous effect from this item is destroyed first, so the item holds at most one
            // live effect.
            if (Effect != null)
            {
                Destroy(Effect);
            }

            Effect = Instantiate(TakeEffect);

            Vector3 effectpos = transform.position;
            // Takes x and y from the item but keeps the effect prefab's own z.
            effectpos.z = Effect.transform.position.z;

            Effect.transform.position = effectpos;

            if (itemtype == ItemType.Explosion)
            {
                // The scale factor is itemValue divided by ten: itemValue 20 doubles the effect
                // and values below 10 shrink it.
                Effect.transform.localScale = Effect.transform.localScale * (itemValue / 10.0f);
            }
        }

        if (TakeSound != null)
        {
            Singleton<GameManager>.Instance.GameSoundManager.AddSoundSource(TakeSound);
            Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay(TakeSound.name);
        }

        // Marks the item as spent until GameItemObjectLoad rolls it again.
        RandomEnable = false;
    }

    public void JigsItemEnable(bool show = false)
    {
        // Asks the parent GameJigsListObject to rebuild its piece list; this needs a parent
        // transform.
        GameJigsListObject jigsObject = gameObject.transform.parent.GetComponent<GameJigsListObject>();

        if (jigsObject)
        {
            jigsObject.InitJigsObjectList();
        }
    }

    /// <summary>
    /// 리셋시켜줄 컴포넌트 값
    /// </summary>
    private void ResetComponentValue()
    {
        // 이펙트 리셋
        if (Effect != null)
        {
            // Undoes what a pickup left behind: the take effect, the shake tween and the shaken
            // position.
            Destroy(Effect);
        }

        // 트윈 포지션 지우기
        TweenPosition tp = gameObject.GetComponent<TweenPosition>();

        if (tp)
        {
            Destroy(tp);
        }

        // 위치 원래 위치로 돌림
        transform.localPosition = ObjectPos;
    }

    /// <summary>
    /// 오브젝트 로딩
    /// </summary>
    public void GameItemObjectLoad()
    {
        // 다시 체크해주기 위해 초기화
        OnceCollision = false;

        // Explosion and BigBallItem appear only when Random.Range(0, 100), an integer from 0 to
        // 99, is below RandomValue, so RandomValue 30 passes 30 of 100 rolls; a failed roll
        // returns early and leaves the item's state as it was.
        if (itemtype == ItemType.Explosion || itemtype == ItemType.BigBallItem)
        {
            if (Random.Range(0, 100) < RandomValue)
            {
                RandomEnable = true;
                gameObject.SetActive(true);
            }

            else
                return;
        }
        else
        {
            gameObject.SetActive(true);
        }

        RandomEnable = true;

        // Letter items draw a new random letter on every load, replacing both itemValue and
        // itemstringValue.
        if (itemtype == ItemType.StringItem)
        {
            // 문자열 값 만들기
            itemValue = RandomString(itemtype);

            // UV 및 컬러 변경
            MatchAtlasUV(itemtype == ItemType.NumberItem ? itemValue.ToString() : ((char)itemValue).ToString());
        }


        // Runs after activation to clear any shake or effect left from the previous round.
        ResetComponentValue();

        // 흔들림 하도록
        VibrateDelayTime = 0.0f;
    }

    // Use this for initialization
    void Start()
    {
        // Seven subcolors for RandomColor, given as 0 to 255 components and scaled to the 0 to 1
        // range.
        AddColorList(new Color(248.0f / 255.0f, 22.0f / 255.0f, 191.0f / 255.0f));
        AddColorList(new Color(126.0f / 255.0f, 12.0f / 255.0f, 253.0f / 255.0f));
        AddColorList(new Color(253.0f / 255.0f, 148.0f / 255.0f, 21.0f / 255.0f));
        AddColorList(new Color(169.0f / 255.0f, 182.0f / 255.0f, 6.0f / 255.0f));
        AddColorList(new Color(0.0f / 255.0f, 145.0f / 255.0f, 61.0f / 255.0f));
        AddColorList(new Color(13.0f / 255.0f, 137.0f / 255.0f, 251.0f / 255.0f));
        AddColorList(new Color(249.0f / 255.0f, 11.0f / 255.0f, 60.0f / 255.0f));

        // A preset string sets itemValue to the code of its first character, so 'B' gives 66; the
        // byte cast keeps only the low 8 bits.
        if (itemstringValue.Equals(string.Empty) == false)
        {
            if (itemtype == ItemType.StringItem || itemtype == ItemType.SymbolItem)
            {
                byte itembyte = (byte)itemstringValue[0];
                itemValue = itembyte;
            }
        }

        if (itemtype == ItemType.NumberItem)
        {
            // Number and letter items share a material that is looked up by name in GameManager's
            // SharedMaterialList; List.Find returns null when no name matches.
            gameObject.renderer.sharedMaterial = Singleton<GameManager>.Instance.SharedMaterialList.Find((Material temp) => temp.name.Equals("NumberMat"));
        }
        else if (itemtype == ItemType.StringItem)
        {
            gameObject.renderer.sharedMaterial = Singleton<GameManager>.Instance.SharedMaterialList.Find((Material temp) => temp.name.Equals("ItemMat"));
        }

        // 스트링 아이템일때 램덤 값으로 구하기
        if (itemstringValue.Equals(string.Empty) && itemtype == ItemType.StringItem)
        {
            itemValue = RandomString(itemtype);
        }

        // Number items always take their value from GameManager.RandomNumber, overriding any
        // preset string.
        if (itemtype == ItemType.NumberItem)
        {
            itemValue = Singleton<GameManager>.Instance.RandomNumber();
        }

        // Numbers are shown as decimal text and letters and symbols as the character for
        // itemValue, so 66 shows 'B'.
        if (itemtype == ItemType.NumberItem || itemtype == ItemType.StringItem || itemtype == ItemType.SymbolItem)
        {
            MatchAtlasUV(itemtype == ItemType.NumberItem ? itemValue.ToString() : ((char)itemValue).ToString());
        }
        else if(itemtype == ItemType.JigSawItem)
        {
            // Jigsaw pieces use the GameObject name as their string value, which is the same name
            // sent to CheckList.
            itemstringValue = gameObject.name;
        }
        else if (itemtype == ItemType.NormalItem)
        {
            GetComponent<Renderer>().material.color = ItemColor;
        }

        // Captured once here: FixedUpdate spins around this vector, and ResetComponentValue
        // returns the item to this position until a collision stores a new one.
        GameObjectUpVector = transform.up;
        ObjectPos = transform.localPosition;
    }


    void FixedUpdate()
    {
        if (DontRotate == false)
        {
            // Turns around the negated up vector at rotatespeed degrees per second, 100 by
            // default.
            gameObject.transform.Rotate(GameObjectUpVector * -1 * rotatespeed * Time.deltaTime);
        }

        if (OnceCollision)
        {
            VibrateDelayTime += Time.deltaTime;

            if (VibrateDelayTime >= VibrateTime)
            {
                ResetComponentValue();
                OnceCollision = false;
            }
        }


    }

    /// <summary>
    /// 아이템 히스토리 세이브
    /// </summary>
    public void HistoryItem()
    {
        GameHistory.GameItemHistoryData data = new GameHistory.GameItemHistoryData(GameHistory.HistoryDataType.GameItemType, this, itemValue);
        // Stores this item with its current itemValue for the shot; the last argument is true only
        // for letter and jigsaw items.
        Singleton<GameManager>.Instance.GameHistoryList.AttachHistoryData(Singleton<GameManager>.Instance.TotalShotCount, data, itemtype == ItemType.StringItem || itemtype == ItemType.JigSawItem);
    }

    /// <summary>
    /// Atlas UV매칭
    /// </summary>
    /// <param name="select"></param>
    public void MatchAtlasUV(string select)
    {
        // Maps operator characters to the words used in sprite names before the lookup.
        select = SymbolChange(select);

        // Sprite names are "text_" plus the value, such as "text_7" or "text_Plus"; a name missing
        // from the atlas leaves the material unchanged.
        UISpriteData spriteData = ItemBoxAtlas.GetSprite("text_" + select);

        if (spriteData == null)
        {
            return;
        }

        GetComponent<Renderer>().material.SetColor("_SubColor", RandomColor());


        // Atlas sprite y counts from the top and texture V from the bottom, so V is (height − y −
        // spriteHeight) / height: in a 1024-high atlas, a 64-high sprite at y 0 gives (1024 − 0 −
        // 64) / 1024 = 0.9375.
        Vector2 uv = new Vector2((float)spriteData.x / ItemBoxAtlas.texture.width, (float)(ItemBoxAtlas.texture.height - spriteData.y - spriteData.height) / ItemBoxAtlas.texture.height);


        // The shader gets only the sprite's lower-left corner; the sprite size is not passed.
        GetComponent<Renderer>().material.SetFloat("_SubTexU", uv.x);
        GetComponent<Renderer>().material.SetFloat("_SubTexV", uv.y);
    }



    /// <summary>
    /// Symbol 이름 바꾸기
    /// </summary>
    /// <param name="symbol"></param>
    /// <returns></returns>
    private string SymbolChange(string symbol)
    {
        switch (symbol)
        {
            case "*": return "Multiply";
            case "+": return "Plus";
            case "/": return "Divided.png";
            case "-": return "Minus";
        }

        return symbol;
    }



    // 램덤 범위
    public int RandomString(ItemType type)
    {
        int random = 65;

        // Types other than letters draw a digit from 0 to 9.
        int min = 0;
        int max = 9;

        if (type == ItemType.StringItem)
        {
            // 65 ~ 90 A ~ Z 사이
            min = 65;
            max = 90;
        }

        // Random.Range on integers leaves out the maximum, so max + 1: 65..90 gives A to Z and 0..9
        // for other types.
        random = Random.Range(min, max + 1);

        // Keeps a readable form of the value: 72 becomes "H" for letters, while 7 stays "7" for
        // other types.
        itemstringValue = (type == ItemType.StringItem ? ((char)random).ToString() : random.ToString());

        return random;
    }

    /// <summary>
    /// 히스토리 아이템 되감기
    /// </summary>
    public void RewindHistoryItem()
    {
        if (itemtype == ItemType.JigSawItem)
        {
            // 지그조각 체크해주기
            GameJigsListObject jigsObject = gameObject.transform.parent.GetComponent<GameJigsListObject>();

            if (jigsObject)
            {
                // Passes true to CheckList for the same piece name that the pickup reported.
                jigsObject.CheckList(gameObject.name, true);
            }
        }

        // Number and letter items are not reactivated here; all other types are shown again.
        if (itemtype != ItemType.NumberItem && itemtype != ItemType.StringItem)
        {
            gameObject.SetActive(true);
        }
    }

    public void AddColorList(Color itemcolor)
    {
        ItemRandomColorList.Add(itemcolor);
    }

    public Color RandomColor()
    {
        // Integer Random.Range excludes its upper bound, so any index from 0 to Count − 1 can come
        // back; before Start fills the list there is no index and the access throws.
        return ItemRandomColorList[Random.Range(0, ItemRandomColorList.Count)];
    }
}
