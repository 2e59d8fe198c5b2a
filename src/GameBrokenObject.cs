/*
 * Runs a block that takes several ball hits before breaking. Each counted hit lowers BrokenCount,
 * records the new count in the game history and recolors the block or swaps its material. Reaching
 * zero releases the ball, spawns an effect, plays a sound and deactivates the block. Collisions
 * count only above ImpactForce and within ReflectionAngle of the stored normal, while trigger
 * entries always count. RewindBrokenObject reactivates the block and adds one hit back when
 * history is undone.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameBrokenObject : MonoBehaviour
{
    // 현재 오브젝트 카운트
    public int BrokenCount;
    /// <summary>
    /// Compared with the magnitude of Collision.impactForceSum; hits at or below it are ignored
    /// entirely.
    /// </summary>
    public float ImpactForce = 60.0f;
    /// <summary>
    /// Angle in degrees between the stored normal and the ball velocity at or above which a
    /// collision does not count.
    /// </summary>
    protected float ReflectionAngle = 85.0f;

    // 파괴됐을때 이펙트
    public GameObject BrokenEffect;

    // 파괴됐을때 보여줄 교체 머터리얼
    public Material BrokenMaterial;

    // 파괴됐을때 서브 칼라
    public List<Color> ColorList;

    // 파괴 되었을때 플레이할 사운드
    public AudioClip BrokenSound;
    public AudioClip BrokenSoundSecond;
    
    // 오브젝트의 법선벡터
    public Vector3 OwnNormal;

    // 원본 머터리얼
    protected Material OriginalMaterial;

    // 확산 머터리얼
    protected Material DiffuseMaterial;

    // 메쉬 콜라이더
    protected MeshCollider CurCollider;

	// Use this for initialization
	void Start () {
        // Renderer.material gives this object its own material instance, so color changes affect
        // only this block.
        DiffuseMaterial = GetComponent<Renderer>().material;
                
        OriginalMaterial = DiffuseMaterial;

        CurCollider = GetComponent<MeshCollider>();

        // Applies the starting color for the initial BrokenCount.
        ChangeBrokenCount();
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    /// <summary>
    /// 공이 부딪혔을때 호출
    /// </summary>
    /// <param name="collision"></param>
    public void OnCollisionEnter(Collision collision)
    {
        GameBall ball = collision.collider.gameObject.GetComponent<GameBall>();

        if (ball == null)
        {
            return;
        }

        if (collision.impactForceSum.magnitude <= ImpactForce)
        {
            return;
        }

        // 법선벡터 값
        Vector3 ownnormal = OwnNormal;

        // A zero normal means none was set in the Inspector; the first hit's contact normal,
        // flipped, is stored and reused for every later hit.
        if (OwnNormal == Vector3.zero)
        {
            // 법선 벡터 구하기
            OwnNormal = collision.contacts[0].normal;
            OwnNormal *= -1.0f;

            ownnormal = OwnNormal;
        }

        Vector3 reflectionvelocity = Vector3.Reflect(collision.rigidbody.velocity, ownnormal);
        // A velocity parallel to ownnormal gives 0 degrees and counts; a velocity at 85 degrees or
        // more to it, such as a pass along the face, is ignored.
        float angleBetween = Vector3.Angle(ownnormal, collision.rigidbody.velocity);

        // 반사각이 ReflectionAngle 이상이면 
        if (angleBetween >= ReflectionAngle)
        {
            return;
        }

        // The count is lowered before the history entry is written, so the entry stores the hits
        // left after this one.
        BrokenCount--;

        HistoryBrokenObject();

        // Only an exact zero breaks the block, so a count that starts at zero or below keeps
        // falling without a break.
        if (BrokenCount == 0)
        {
            collision.gameObject.GetComponent<GameBall>().DetachGameBall();

            if (BrokenEffect != null)
            {
                // 이펙트 생성
                GameObject effect = Instantiate(BrokenEffect);
                effect.transform.position = GetComponent<Collider>().gameObject.transform.position;
            }

            // The block is deactivated rather than destroyed, so RewindBrokenObject can show the
            // same object again.
            gameObject.SetActive(false);

            if (BrokenSound != null)
            {
                Singleton<GameManager>.Instance.GameSoundManager.AddSoundSource(BrokenSound);
                Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay(BrokenSound.name);
            }
        }
        else
        {
            // A block that survives the hit gets its next color or the broken material.
            ChangeBrokenCount();
        }
        
    }

    /// <summary>
    /// Trigger hits skip the force and angle checks and never call ChangeBrokenCount, so the color
    /// stays the same until the block breaks.
    /// </summary>
    public void OnTriggerEnter(Collider collider)
    {
        GameBall ball = collider.gameObject.GetComponent<GameBall>();

        if (ball == null)
        {
            return;
        }

        BrokenCount--;

        HistoryBrokenObject();

        if (BrokenCount == 0)
        {
            collider.gameObject.GetComponent<GameBall>().DetachGameBall();

            if (BrokenEffect != null)
            {
                // 이펙트 생성
                GameObject effect = Instantiate(BrokenEffect);
                effect.transform.position = collider.gameObject.transform.position;
            }

            gameObject.SetActive(false);

            if (BrokenSound != null)
            {
                Singleton<GameManager>.Instance.GameSoundManager.AddSoundSource(BrokenSound);
                Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay(BrokenSound.name);
            }
        }
    }

    /// <summary>
    /// 보여줄 머터리얼 값 변경
    /// </summary>
    public void ChangeBrokenCount()
    {
        // Colors are indexed by hits left: with three colors and BrokenCount 2, ColorList[1] is
        // used; counts below one or above the list size leave the color unchanged.
        if (BrokenCount >= 1 && ColorList.Count >= BrokenCount)
            DiffuseMaterial.color = ColorList[BrokenCount - 1];

        // At one hit left the renderer gets BrokenMaterial and later color changes apply to it;
        // the second sound plays here, so it also sounds when a rewind brings the count back to
        // one.
        if (BrokenMaterial != null && BrokenCount == 1)
        {
            GetComponent<Renderer>().material = BrokenMaterial;
            DiffuseMaterial = BrokenMaterial;
            
            if (BrokenSoundSecond != null)
            {
                Singleton<GameManager>.Instance.GameSoundManager.AddSoundSource(BrokenSoundSecond);
                Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay(BrokenSoundSecond.name);
            }
        }
    }

    /// <summary>
    /// 파괴되었을때 카운트 값 히스토리에 저장
    /// </summary>
    public void HistoryBrokenObject()
    {
        // The entry pairs this block with its remaining count, filed under the current
        // TotalShotCount.
        GameHistory.GameBlockPropertyHistoryData data = new GameHistory.GameBlockPropertyHistoryData(GameHistory.HistoryDataType.GameBrokenType, this, BrokenCount);

        Singleton<GameManager>.Instance.GameHistoryList.AttachHistoryData(Singleton<GameManager>.Instance.TotalShotCount, data, true);
    }

    /// <summary>
    /// 파괴 되돌리기
    /// </summary>
    public void RewindBrokenObject()
    {
        // Reactivates first so a block rewound from zero is visible again, then adds one hit back
        // and refreshes its look.
        gameObject.SetActive(true);

        BrokenCount++;

        ChangeBrokenCount();
    }
}
