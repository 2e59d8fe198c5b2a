/*
 * Holds shot physics and aiming helpers for the game scene. GamePlayGroup keeps a player, ball and
 * direction marker together, rotating the player to face the aim and placing all three at the
 * ball. GetGamePenalty multiplies ShotMulti by weather, ball-type and ground rates that
 * TypePenalty reads from the current penalty description. UpdateGuageBarTracking spawns a physics
 * dummy fired with that scaled power and then draws its recorded path, rebuilding the dummy
 * whenever the aim angle changes. WeatherOption swaps weather particles and sound.
 */
using System;
using UnityEngine;

public partial class GameScene : MonoBehaviour
{
    /// <summary>
    /// Pairs a weather type with the time it starts and a flag for whether it has been handled.
    /// </summary>
    [Serializable]
    public class WeatherData
    {
        /// <summary>
        /// 날씨 종류
        /// </summary>
        public SharedData.eWeatherType weather;
        /// <summary>
        /// 날씨 발생 시간
        /// </summary>
        public float activeTime;
        /// <summary>
        /// 날싸 체크플래그
        /// </summary>
        public bool checkflag;
    }

    /// <summary>
    /// GamePlayEnd also stops shot path tracking in UpdateGuageBarTracking.
    /// </summary>
    public enum GameSceneState
    {
        GameStart,
        GameDirection,
        GamePlayEnd,
    }

    public enum Shadowtype
    {
        ShadowGamePlayer,
        ShadowGameObject,
    }

    /// <summary>
    /// Keeps one player, its ball and its direction marker together; positioning and rotating go
    /// through the group so the three stay in step.
    /// </summary>
    [Serializable]
    public class GamePlayGroup
    {
        /// <summary>
        /// 화면에 보여줄 게임플레이어
        /// </summary>
        public GamePlayer InGamePlayer;
        /// <summary>
        /// 게임플레이어 - ball 한 세트 짝꿍
        /// </summary>
        public GameBall InGameBall;
        /// <summary>
        /// 플레이어 한 세트 짝꿍 - direction 물체
        /// </summary>
        public GameObject InDirection;

        /// <summary>
        /// A 180-degree yaw turns the player to face the other way.
        /// </summary>
        protected Vector3 ReverseVector = new Vector3(0, 180f, 0);

        public void GamePlayGroupRotate()
        {
            float changevalue = 0;
            Vector3 cameradirection = InGamePlayer.transform.up;
            Vector3 playerdirection = InDirection.transform.right;
            // Dot of the player's up vector and the marker's right vector gives the cosine of the
            // angle between them.
            float length = Vector3.Dot(cameradirection.normalized, playerdirection.normalized);

            // The sign comes from the 2D cross product: with up (0,1) and right (1,0) it is -1, so
            // the angle is -acos(0), which is -90 degrees and selects the mirrored pose.
            float angle = cameradirection.x * playerdirection.y - cameradirection.y * playerdirection.x >= 0 ? Mathf.Acos(length) : -Mathf.Acos(length);
            angle = 180 * angle / Mathf.PI;

            //화면에서의 상태로 플레이어의 각도변경
            if (angle > 0)
            {
                InGamePlayer.transform.localEulerAngles = Vector3.zero;
                // On green or sub-green the aim is forced to 180 degrees (0 in the mirrored case);
                // elsewhere the marker keeps its current angle.
                float growValue = InGameBall.CurMapCellType == GameBall.eMAP_CELL_TYPE.Cell_Green || InGameBall.CurMapCellType == GameBall.eMAP_CELL_TYPE.Cell_SubGreen ? 180f : InDirection.transform.localEulerAngles.z;
                changevalue = growValue;
                RotateDirectionObjectAngle(growValue);
            }
            else
            {
                InGamePlayer.transform.localEulerAngles = ReverseVector;
                float grownValue = InGameBall.CurMapCellType == GameBall.eMAP_CELL_TYPE.Cell_Green || InGameBall.CurMapCellType == GameBall.eMAP_CELL_TYPE.Cell_SubGreen ? 0f : InDirection.transform.localEulerAngles.z;
                changevalue = grownValue;
                RotateDirectionObjectAngle(grownValue);
            }
        }

        /// <summary>
        /// 위치지정 부분
        /// </summary>
        public void GamePlayGroupPos(GameObject attachObj = null, float angle = 0, bool playerstate = true)
        {
            // Rotation runs first so the shot angle is set on the ball before the player, wind
            // trigger and marker are placed.
            GamePlayGroupRotate();

            Vector3 pos = InGameBall.transform.position;


            InGamePlayer.SetPlayerPos(pos, attachObj, angle);
            InGameBall.BallWindTriggerPos();
            DirectionPos();
            if (playerstate)
            {
                //그린 상에선 퍼팅액션
                InGamePlayer.ChangePlayerAction(InGameBall.CurMapCellType == GameBall.eMAP_CELL_TYPE.Cell_Green || InGameBall.CurMapCellType == GameBall.eMAP_CELL_TYPE.Cell_SubGreen ? GamePlayer.ePLAYER_ACTION.Puttingidle : GamePlayer.ePLAYER_ACTION.idle);
            }
        }

        /// <summary>
        /// 다이렉션 오브젝트 위치지정
        /// </summary>
        public void DirectionPos()
        {
            if (InGamePlayer == null)
                return;

            Vector3 pos = InGamePlayer.transform.position;
            Vector3 direction_pos = InDirection.transform.position;

            // Fixed depth keeps the marker in front of the scene; only x and y follow the player.
            pos.z = -800;
            direction_pos = pos;
            InDirection.transform.position = direction_pos;

            // The aim marker is shown only while the ball is stopped.
            if (InGameBall.CurBallState == GameBall.eGAMEBALL_STATE.eGAMEBALL_STOP)
            {
                InDirection.SetActive(true);
            }
            else
                InDirection.SetActive(false);

        }

        /// <summary>
        /// 다이렉션 오브젝트 앵글 쌓아줌
        /// </summary>
        public float AddDirectionObjectAngle(float angle)
        {
            // Returns the sum without applying it: a current 350 plus 20 gives 370, not wrapped to
            // 10.
            float FinalDirectionAngle = InDirection.transform.localEulerAngles.z;
            FinalDirectionAngle += angle;

            return FinalDirectionAngle;
        }

        /// <summary>
        /// 다이렉션 오브젝트 앵글 변경
        /// </summary>
        public void RotateDirectionObjectAngle(float angle)
        {
            InDirection.transform.localEulerAngles = new Vector3(0, 0, angle);
            // The ball's shot angle always matches the marker.
            InGameBall.SetShotAngle(angle);
        }

        public void PlayerGroupsShow(bool show)
        {
            InDirection.SetActive(show);
            InGamePlayer.gameObject.SetActive(show);
        }

        //ray cast pos
        public void GroupsRayCastPos(Vector3 dir, bool missiontype = false)
        {
            // Mission mode casts only for the ball, leaving the player where it is.
            InGameBall.RayCastPosition(dir, 90);
            if (!missiontype)
                InGamePlayer.RayCastPosition(dir, InGameBall.transform.position);
        }

        public void ResetPlayerGroups()
        {
            InGamePlayer.DetachGamePlayer();
            InGamePlayer.transform.position = Vector3.zero;
            InGamePlayer.transform.parent.transform.position = Vector3.zero;
            InGamePlayer.transform.Rotate(Vector3.zero);
            InGameBall.BallWindTrigger.transform.position = Vector3.zero;
            InGamePlayer.transform.parent.transform.localEulerAngles = Vector3.zero;
            InGamePlayer.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Starts from ShotMulti and multiplies one rate per active condition: with ShotMulti 1, a rain
    /// rate of 0.9 and a sand rate of 0.8 the result is 0.72.
    /// </summary>
    public float GetGamePenalty()
    {
        float res = ShotMulti;

        // Thunder counts only while EnviValue is false, the same condition that gates the weather
        // rates below.
        if (ThunderActive && !EnviValue)
        {
            res *= TypePenalty(SharedData.GamePenaltyType.eThunder);
        }

        if (EnviValue == false)
        {
            //악천후
            if (Singleton<GameManager>.Instance.CurWeather == SharedData.eWeatherType.eWeatherRain)
            {
                res *= TypePenalty(SharedData.GamePenaltyType.eRain);
            }

            if (Singleton<GameManager>.Instance.CurWeather == SharedData.eWeatherType.eWeatherSnow)
            {
                res *= TypePenalty(SharedData.GamePenaltyType.eRain);
            }
        }

        //파워볼일경우 스피드 대폭업
        if (InGamePlayGroups.InGameBall.IsBallType(SharedData.INVEN_ITEM_TYPE.PowerBall))
        {
            // A power ball also fixes the UI shot power at 120 as a side effect.
            InGamePlayUI.ShotPower = 120;
            res *= TypePenalty(SharedData.GamePenaltyType.ePower);
        }

        switch (InGamePlayGroups.InGameBall.CurMapCellType)
        {
            case GameBall.eMAP_CELL_TYPE.Cell_Sand:
                res *= TypePenalty(SharedData.GamePenaltyType.eSand);
                break;

            case GameBall.eMAP_CELL_TYPE.Cell_Green:
                res *= TypePenalty(SharedData.GamePenaltyType.eGreen);
                // Only the main green sets OnGreen; sub-green uses the green rate but leaves the
                // flag alone.
                OnGreen = true;
                break;

            case GameBall.eMAP_CELL_TYPE.Cell_SubGreen:
                res *= TypePenalty(SharedData.GamePenaltyType.eGreen);
                break;

            case GameBall.eMAP_CELL_TYPE.Cell_Snow:
                res *= TypePenalty(SharedData.GamePenaltyType.eSnow);
                break;
        }

        return res;
    }

    /// <summary>
    /// Reads one rate from the current penalty description; it returns 0 when there is no
    /// description or the type has no case.
    /// </summary>
    public float TypePenalty(SharedData.GamePenaltyType type)
    {
        float rate = 0;

        PenaltyDesc penaltyData = Singleton<GameManager>.Instance.GamePenaltyDescManager.GetPenaltyDesc();

        if (penaltyData == null)
        {
            return rate;
        }

        switch (type)
        {
            case SharedData.GamePenaltyType.eRain:
                rate = penaltyData.RainPenalty;
                break;

            case SharedData.GamePenaltyType.ePower:
                rate = penaltyData.PowerballPenalty;
                break;

            case SharedData.GamePenaltyType.eThunder:
                rate = penaltyData.ThunderPenalty;
                break;

            case SharedData.GamePenaltyType.eSand:
                rate = penaltyData.SandPenalty;
                break;

            case SharedData.GamePenaltyType.eGreen:
                rate = penaltyData.GreenPenalty;
                break;

            case SharedData.GamePenaltyType.eSnow:
                rate = penaltyData.SnowPenalty;
                break;
        }

        return rate;
    }

    private void UpdateGuageBarTracking(int Power)
    {
        // Runs only while one of the tracking modes is enabled and the game is not paused.
        if (TrackingValue == false && ItemTrackingValue == false)
            return;

        if (Singleton<GameManager>.Instance.CurGameSate == SharedData.InGameState.PauseState)
            return;

        if (InGamePlayGroups.InGameBall == null)
            return;

        // A ball riding a moving object is not tracked until that object has stopped.
        if (InGamePlayGroups.InGameBall.transform.parent != null)
        {
            GameMoveObject moveobject = InGamePlayGroups.InGameBall.transform.parent.GetComponent<GameMoveObject>();

            if (moveobject != null)
            {
                if (moveobject.StopValue == false)
                {
                    return;
                }
            }
        }

        // A moving ball, a ball on a green, or a finished play clears any shown path.
        if (InGamePlayGroups.InGameBall.CurBallState != GameBall.eGAMEBALL_STATE.eGAMEBALL_STOP
            || InGamePlayGroups.InGameBall.CurMapCellType == GameBall.eMAP_CELL_TYPE.Cell_Green
            || InGamePlayGroups.InGameBall.CurMapCellType == GameBall.eMAP_CELL_TYPE.Cell_SubGreen
            || CurGameSceneState == GameSceneState.GamePlayEnd)
        {
            ResetTracking();
            return;
        }

        float Angle = InGamePlayGroups.InDirection.transform.localEulerAngles.z;
        float ShotPenalty = ShotMulti;

        ShotPenalty = GetGamePenalty();

        // First pass: spawn a physics dummy at the ball with the ball's drag and rigidbody data,
        // push it along the aim with the penalised power, and remember that angle and power.
        if (TrackingDummy == null)
        {
            GameObject Dummy = Resources.Load("Prefab/GamePlayObject/TrackingItemDummy") as GameObject;
            TrackingDummy = Instantiate(Dummy);
            TrackinItem trackingitem = TrackingDummy.GetComponent<TrackinItem>();
            trackingitem.TrailValue = false;
            trackingitem.DummyRigidData(InGamePlayGroups.InGameBall.OriginalDrag, InGamePlayGroups.InGameBall.BallRigid);
            trackingitem.DummyAddForce(InGamePlayGroups.InGameBall.transform.position, Angle, Power * ShotPenalty);
            PointPower = Power;
            PointAngle = Angle;
            LoadTrackingSpr();
        }
        else
        {
            // A new aim angle discards the path; Destroy makes the dummy compare equal to null
            // afterward, so a later call fires a fresh one.
            if (Angle != PointAngle)
            {
                ResetTracking();
                return;
            }

            OnPhysicBallTracking(Angle, Power);
        }
    }

    /// <summary>
    /// Clears both the point sprites and the single path sprite, plus the dummy, so the next
    /// tracking pass starts over.
    /// </summary>
    public void ResetTracking()
    {
        foreach (GameObject sprite in PointSprList)
        {
            Destroy(sprite);
        }
        PointSprList.Clear();

        Destroy(TrackingSpr);
        TrackingSpr = null;

        if (TrackingDummy != null)
        {
            Destroy(TrackingDummy);
        }
    }

    public void LoadTrackingSpr()
    {
        UnityEngine.Object obj = Resources.Load("Prefab/GamePlayObject/PointSpr");
        TrackingSpr = Instantiate(obj) as GameObject;
        TrackingSpr.transform.parent = this.gameObject.transform;
        TrackingSpr.SetActive(false);
    }

    /// <summary>
    /// Once the dummy has recorded 40 points, updating stops.
    /// </summary>
    public void OnPhysicBallTracking(float angle, float power)
    {
        TrackinItem trackingitem = TrackingDummy.GetComponent<TrackinItem>();
        int index = 0;
        if (trackingitem.TrackingList.Count >= 40)
            return;

        // The one TrackingSpr is moved through each recorded point in turn, so after the loop it
        // rests on the last point with that point's fade.
        foreach (Vector3 pos in trackingitem.TrackingList)
        {
            GameObject Obj = TrackingSpr;
            if (Obj == null)
                continue;

            Obj.transform.position = pos;
            Vector3 trackingpos = Obj.transform.position;
            trackingpos.z = -900;
            TrackingSpr.SetActive(true);
            Obj.transform.position = trackingpos;

            Color GetColorValue = Obj.GetComponent<SpriteRenderer>().color;
            // Alpha falls 0.04 per point with a floor of 0.2: point 10 gives 0.6, point 20 gives
            // 0.2, point 30 would give -0.2 and is raised to 0.2.
            GetColorValue.a = 1f - index * 0.04f;
            if (GetColorValue.a < 0.2f)
                GetColorValue.a = 0.2f;
            Obj.GetComponent<SpriteRenderer>().color = GetColorValue;
            index++;
        }
    }

    /// <summary>
    /// Plots the path analytically instead of with a dummy, redrawing only when the angle changes.
    /// </summary>
    public void OnBallTracking(float angle, float power)
    {
        float Degree = 0;

        if (angle == PointAngle)
            return;

        ResetTracking();
        PointPower = power;
        PointAngle = angle;

        Degree = Mathf.Deg2Rad * angle;

        Vector3 Mag = new Vector3(1, 1, 0);

        Vector3 Direction = Vector3.zero;
        Direction.x = Mag.x * Mathf.Cos(Degree);
        Direction.y = Mag.y * Mathf.Sin(Degree);

        // Launch speed is the impulse over one physics step: power 1000, mass 1 and a fixed step
        // of 0.02 give 20, so a 45-degree aim is about (14.14, 14.14).
        Divided = (power / InGamePlayGroups.InGameBall.BallRigid.mass) * Time.fixedDeltaTime;
        Direction *= Divided;

        float LeastDeltaTime = 0;
        float LeastOffsetTime = 0.04f;
        UnityEngine.Object Obj = Resources.Load("Prefab/GamePlayObject/PointSpr");

        int Index = 0;
        while (true)
        {
            LeastDeltaTime = LeastDeltaTime + LeastOffsetTime;

            GameObject sprite = Instantiate(Obj) as GameObject;
            sprite.transform.position = InGamePlayGroups.InGameBall.transform.position;
            Vector3 xpos = sprite.transform.position;
            xpos.x = xpos.x + Direction.x * LeastDeltaTime;
            // Each point follows x0 + vx*t and y0 + vy*t - g/2*t^2 in 0.04 s steps; at t = 0.04
            // and vy 14.14 the rise is about 0.566 - 0.008 = 0.558.
            xpos.y = xpos.y + Direction.y * LeastDeltaTime - Physics.gravity.magnitude / 2 * LeastDeltaTime * LeastDeltaTime;
            xpos.z = -900;
            // Plotting stops when the curve drops below the ball's height or 40 points exist; the
            // sprite that crossed is discarded.
            if (xpos.y < InGamePlayGroups.InGameBall.transform.position.y || Index >= 40)
            {
                Destroy(sprite);
                break;
            }

            sprite.transform.position = xpos;
            Index++;
            PointSprList.Add(sprite);
        }
    }

    /// <summary>
    /// Old effects are destroyed first so switching weather never stacks particles or rain sound.
    /// </summary>
    public SharedData.eWeatherType WeatherOption(SharedData.eWeatherType type)
    {
        if (SnowEffect != null)
        {
            Destroy(SnowEffect);
        }

        if (RainEffect != null)
        {
            Destroy(RainEffect);
        }

        if (RainSound != null)
        {
            Destroy(RainSound);
        }

        switch (type)
        {
            case SharedData.eWeatherType.eWeatherRain:
                UnityEngine.Object obj = Resources.Load("Prefab/Weather/Rain_Particle");
                RainEffect = Instantiate(obj) as GameObject;
                // The particle is parented to the weather camera 40 units up, so it follows the
                // view.
                RainEffect.transform.parent = this.WeatherCamera.transform;
                RainEffect.transform.localPosition = new Vector3(0, 40, 0);
                RainEffect.SetActive(true);
                RainSound = Singleton<GameManager>.Instance.GameSoundManager.BackGroundSoundPlay("rain_wave", true);
                break;

            case SharedData.eWeatherType.eWeatherSnow:
                UnityEngine.Object obj2 = Resources.Load("Prefab/Weather/Snow_Particle");
                SnowEffect = Instantiate(obj2) as GameObject;
                SnowEffect.transform.parent = this.WeatherCamera.transform;
                SnowEffect.transform.localPosition = new Vector3(0, 40, 0);
                SnowEffect.SetActive(true);
                break;

            case SharedData.eWeatherType.eWeatherThunder:
                OnWeatherNpcEvent();
                break;

            case SharedData.eWeatherType.eWeatherNotApply:
                OnNotApplyWeatherEvent();
                break;
        }

        // Returns the requested type unchanged.
        return type;
    }

    /// <summary>
    /// Pairs a completed quest's description with the item it rewards.
    /// </summary>
    public class QuestCompleteData
    {
        public QuestTableDesc CompleteQuestDesc;
        public GameItemDesc RewardItemDesc;
    }
}
