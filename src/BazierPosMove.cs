/*
 * Swings the object along a circular arc of radius 180 around the local position it had at Start.
 * While Open, the angle falls from 153 degrees toward Angle at 600 degrees per second, then snaps
 * to Angle and shows or hides the object from info.EtcBool. When closed, it climbs back to 153,
 * resets to the start position and deactivates.
 */
using UnityEngine;

public class BazierPosMove : MonoBehaviour
{
    public float Angle = 0f;
    public float Speed = 0f;
    public bool Open = true;
    protected QuickButtonInfo info;
    /// <summary>
    /// Cached in Start; ResetPos and every arc position are measured from it.
    /// </summary>
    protected Vector3 ParentPos;
    protected float DeltaAngle = 153.0f;

    void Start()
    {
        ParentPos = this.gameObject.transform.localPosition;
        info = this.gameObject.GetComponent<QuickButtonInfo>();
    }

    /// <summary>
    /// Passing false only clears Open; Update then animates the object back and hides it.
    /// </summary>
    public void OpenMove(bool move)
    {
        Open = move;

        if (move == true)
        {
            // Restarting from 153 makes each opening replay the full sweep.
            DeltaAngle = 153.0f;
            ResetPos();
            gameObject.SetActive(true);
        }
    }

    public void ResetPos()
    {
        gameObject.transform.localPosition = ParentPos;
    }

    void Update()
    {
        
        if (Open)
        {
            if (DeltaAngle > Angle)
            {
                // At 600 degrees per second, a sweep from 153 to an Angle of 60 takes 93 / 600,
                // about 0.155 seconds.
                DeltaAngle -= 600.0f * Time.deltaTime;

                float argCalc = DeltaAngle * Mathf.Deg2Rad;

                Vector3 PosTrans = this.gameObject.transform.localPosition;
                // At 153 degrees the offset is about (-160.4, 81.7); at 90 degrees it is (0, 180).
                PosTrans.x = Mathf.Cos(argCalc) * 180 + ParentPos.x;
                PosTrans.y = Mathf.Sin(argCalc) * 180 + ParentPos.y;

                this.gameObject.transform.localPosition = PosTrans;
            }
            else
            {
                float argCalc = Angle * Mathf.Deg2Rad;

                Vector3 PosTrans = this.gameObject.transform.localPosition;
                PosTrans.x = Mathf.Cos(argCalc) * 180 + ParentPos.x;
                PosTrans.y = Mathf.Sin(argCalc) * 180 + ParentPos.y;

                this.gameObject.transform.localPosition = PosTrans;

                DeltaAngle = Angle;

                // Once opened, EtcBool hides the object and its absence shows it again.
                if (info.EtcBool && gameObject.active == true)
                    gameObject.SetActive(false);
                else if (info.EtcBool == false && gameObject.active == false)
                    gameObject.SetActive(true);
            }

        }
        else
        {
            if (DeltaAngle < 153.0f)
            {
                DeltaAngle += 600.0f * Time.deltaTime;

                float argCalc = DeltaAngle * Mathf.Deg2Rad;

                Vector3 PosTrans = this.gameObject.transform.localPosition;
                PosTrans.x = Mathf.Cos(argCalc) * 180 + ParentPos.x;
                PosTrans.y = Mathf.Sin(argCalc) * 180 + ParentPos.y;

                this.gameObject.transform.localPosition = PosTrans;
            }
            else
            {
                DeltaAngle = 153.0f;
                ResetPos();
                gameObject.SetActive(false);
            }
        }
    }

}
