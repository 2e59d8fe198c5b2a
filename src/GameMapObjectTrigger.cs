/*
 * Forwards each trigger entry to OnTriggerEnterEvent subscribers with this GameObject, and drops
 * all subscribers on destroy.
 */
using UnityEngine;


// 충돌을 처리하는 스크립트.
public class GameMapObjectTrigger : MonoBehaviour
{
    public event OnTriggerEnterHandler OnTriggerEnterEvent;

    void OnDestroy()
    {
        OnTriggerEnterEvent = null;
    }

    public void OnTriggerEnter(Collider other)
    {
        if (OnTriggerEnterEvent != null)
        {
            OnTriggerEnterEvent(other, gameObject);
        }
    }
}
