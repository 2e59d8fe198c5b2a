/*
 * Turns this object toward the GameManager camera each physics step once SetTargetCamera has been
 * called, or sets a fixed yaw through BillboardAngle.
 */
using UnityEngine;

public class GameBillboard : MonoBehaviour {
    public bool DirectionEnable = true;

    protected Camera GameCamera;

    public float DefaultAngle;

    public void SetTargetCamera(Camera gamecamera)
    {
        GameCamera = gamecamera;
    }

    public void BillboardAngle()
    {
        gameObject.transform.localEulerAngles = new Vector3(0, DefaultAngle, 0);
    }

    // Use this for initialization
    void Start()
    {
    }
    
    void FixedUpdate()
    {
        if (GameCamera == null)
        {
            return;
        }

        // The stored camera only gates this step; the target is GameManager's camera.
        gameObject.transform.LookAt(Singleton<GameManager>.Instance.GameCamera.transform);
    }

}
